/*
 * Keeps public game fields (state, pause flag, speed) and the view's right and bottom edges, taken
 * in Awake from RalnozoUtils corners, and makes snow particles, each a new object with a
 * SnowBallParticle holding the given velocity.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	public int IN_GAME = 1;

	public int state;
	public bool isPaused;
	public float speed;

	// Edges of the view
	public float edgeRight;
	public float edgeBtm;

	void Awake ()
	{
		edgeRight = RalnozoUtils.GetCorner (RalnozoUtils.Corner.TopRight).x;
		edgeBtm = RalnozoUtils.GetCorner (RalnozoUtils.Corner.BottomRight).y;
	}

	/**
	 * Throws a tiny snow particle from position with velocity
	 */
	public SnowBallParticle createTinySnowParticle (Vector3 position, Vector2 velocity)
	{
		GameObject particle = new GameObject ();
		particle.transform.position = position;
		SnowBallParticle sbp = particle.AddComponent<SnowBallParticle> ();
		sbp.vx = velocity.x;
		sbp.vy = velocity.y;
		return sbp;
	}
}
