/*
 * Jitters the main camera around the origin while the game runs: impact calls start a short timed
 * shake, and otherwise the game controller's speed picks a rumble strength each frame. Each jitter
 * moves the camera one random step on y, or on x only when the y step is zero, keeping its current
 * z. Outside play or while paused it snaps back to (0, 0, -10).
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

	// Current game controller
	private GameController _gc;
	
	// Variables for camera shake
	private bool _shake;
	private bool _bigShake;
	/// <summary>
	/// Seconds left in the current timed shake, shared by both shake kinds.
	/// </summary>
	private float _time;

	
	// Called first
	void Awake ()
	{
		// The night scheme swaps the camera to a solid purple-blue background.
		if (GameSettings.colourScheme == GameSettings.SCHEME_NIGHT) {
			Camera.main.backgroundColor = new Color (0.3f, 0.19f, 0.72f, 1f);
			Camera.main.clearFlags = CameraClearFlags.Color;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Needs an object tagged GameController in the scene, because Update reads its state,
		// pause flag and speed.
		_gc = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
		
		_shake = false;
		_bigShake = false;
		_time = 0f;
		
	}
	
	
	/**
	 * Briefly shake the camera after an impact
	 */
	public void shakeCamera ()
	{
		_time = 0.2f;
		_shake = true;
		
	}
	
	
	/**
	 * Large shake of camera
	 */
	public void bigImpactShake ()
	{
		_time = 0.4f;
		_bigShake = true;
		
	}
	
	
	// Update is called once per frame
	private void Update ()
	{
		// Clearing _time leaves the shake flags set, so a pending shake runs for one more frame of
		// play before ending.
		if (_gc.state != _gc.IN_GAME || _gc.isPaused) {
			transform.position = new Vector3 (0f, 0f, -10f);
			_time = 0f;
			return;
		}
		
		Vector3 pos = transform.position;
		
		// Shake the camera if over impact (small or big)
		if (_shake) {
			
			// Random.Range with ints excludes the maximum, giving -1, 0 or 1.
			int direction = Random.Range (-1, 2);
			float magnitude = 0.01f;
			
			pos.y = direction * magnitude;
			
			if (pos.y == 0f) {
				direction = Random.Range (-1, 2);
				pos.x = direction * magnitude;
			} else {
				pos.x = 0f;
			}
			
			transform.position = pos;
			
			_time -= Time.deltaTime;
			
			if (_time <= 0f) {
				_time = 0f;
				_shake = false;
			}
			
		} else if (_bigShake) {
			
			// Range is -2 to 1, so y steps are -0.04, -0.02, 0 or 0.02.
			int direction = Random.Range (-2, 2);
			float magnitude = 0.02f;
			
			pos.y = direction * magnitude;
			
			if (pos.y == 0f) {
				direction = Random.Range (-2, 2);
				pos.x = direction * magnitude;
			} else {
				
				pos.x = 0f;
			}
			
			transform.position = pos;
			
			_time -= Time.deltaTime;
			
			if (_time <= 0f) {
				_time = 0f;
				_bigShake = false;
			}
			// Else, shake if rolling; put after previous conditions so that they don't get stomped
		} else if (_gc.speed > 1.6f) {
			if (_gc.speed <= 1.8f) { // Small rumble
				smallRumble ();
			} else if (_gc.speed <= 2.1f) { // Medium rumble
				medRumble ();
			} else { // Big rumble
				bigRumble ();
			}
			
		} else {
			transform.position = new Vector3 (0f, 0f, -10f);
		}
	}
	
	private void smallRumble ()
	{
		Vector3 pos = transform.position;
		
		int direction = Random.Range (-1, 2);
		float magnitude = 0.005f;
		
		pos.y = direction * magnitude;
		
		if (pos.y == 0f) {
			direction = Random.Range (-1, 2);
			pos.x = direction * magnitude;
		} else {
			pos.x = 0f;
		}
		
		transform.position = pos;
	}
	
	private void medRumble ()
	{
		Vector3 pos = transform.position;
		
		int direction = Random.Range (-1, 2);
		float magnitude = 0.01f;
		
		pos.y = direction * magnitude;
		
		if (pos.y == 0f) {
			direction = Random.Range (-1, 2);
			pos.x = direction * magnitude;
		} else {
			pos.x = 0f;
		}
		
		transform.position = pos;
	}
	
	private void bigRumble ()
	{
		Vector3 pos = transform.position;
		
		int direction = Random.Range (-1, 2);
		float magnitude = 0.02f;
		
		pos.y = direction * magnitude;
		
		if (pos.y == 0f) {
			direction = Random.Range (-1, 2);
			pos.x = direction * magnitude;
		} else {
			pos.x = 0f;
		}
		
		transform.position = pos;
	}
}
