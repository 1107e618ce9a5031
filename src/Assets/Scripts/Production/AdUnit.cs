/*
 * Holds one advert's link and downloads its image in a coroutine; image stays null until a
 * download finishes without error.
 */
using UnityEngine;
using System.Collections;

public class AdUnit : MonoBehaviour {
	
		#region -- Variables --
	public string url;
	public Texture2D image;
	#endregion
	
	#region -- Public Methods --
	public void Init(string url, string imageUrl)
	{
		this.url = url;
		StartCoroutine(LoadImage(new WWW(imageUrl)));
	}
	#endregion
	
	#region -- Private Functions --
	IEnumerator LoadImage(WWW www)
	{
		yield return www;
		
		if (www != null && www.error == null)
		{
			image = www.texture;
			
		}
	}
	#endregion
}
