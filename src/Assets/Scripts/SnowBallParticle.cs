/*
 * Moves a particle each unpaused frame by its own velocity plus the controller's shared speed,
 * lowers vy by gravity each frame, and destroys it past the right or bottom edge.
 */
using UnityEngine;

public class SnowBallParticle : MonoBehaviour {
    private GameController _gc;

    public float vx, vy;

    /// <summary>
    /// Horizontal resistance of air.
    /// </summary>
    private float _friction = 0.98f;

    /// <summary>
    /// Gravity coefficient.
    /// </summary>
    private float _gravity = 0.15f;

    void Start () {
	    _gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
    }
	
    void Update () {
	    if (_gc.isPaused == true)
		    return;

		    Vector3 pos = transform.position;
		    vy -= _gravity;

		    // Horizontal motion adds the controller's speed to vx: speed 2, vx 1 and deltaTime 0.5
		    // move x by 1.5.
		    pos.x += (_gc.speed + vx) * Time.deltaTime;
		    pos.y += vy * Time.deltaTime;
		    transform.position = pos;

		    //Off-screen test.
		    if (pos.x > _gc.edgeRight) {
			    Destroy(gameObject);
		    } else if (pos.y < _gc.edgeBtm) {
			    Destroy(gameObject);
		    }
    }
}
