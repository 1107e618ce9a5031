/*
 * Picks the obstacle's sprite: normal at Start, then each frame exit while exiting, else
 * around-ball once hitball is set; clearing both flags keeps the last sprite.
 */
using UnityEngine;

public class ObsticalBasic : MonoBehaviour {

	public Sprite spriteNorm;
	public Sprite spriteAroundBall;
	public Sprite spriteExit;

	public bool hitball;
	public bool exiting;

	private SpriteRenderer _sr;

	void Start () {
		_sr = renderer as SpriteRenderer;
		_sr.sprite = spriteNorm;
	}

	void Update () {
		if (exiting) {
			_sr.sprite = spriteExit;
		} else if (hitball) {
			_sr.sprite = spriteAroundBall;
		}
	}
}
