using System.Collections.Generic; // for using List<>
using UnityEngine;

/// <summary>
/// Needs a MeshRenderer on the same object; Awake applies the inspector values to it.
/// </summary>
public class SortingLayerExposer : MonoBehaviour
{
    public string sortingName  = "GUI";
    public int sortingOrder = 9;
 
    // Use this for initialization
    void Awake ()
    {
        // Set the sorting layer of the mesh renderer.
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = sortingName;
        gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }

    /// <summary>
    /// The fields are updated too, keeping them in step with the renderer.
    /// </summary>
    public void updateSortingOrder(string layerName, int sortOrder)
    {
        sortingName  = layerName;
        sortingOrder = sortOrder;

        gameObject.GetComponent<MeshRenderer>().sortingLayerName = sortingName;
        gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }
}
