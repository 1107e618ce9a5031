using UnityEngine;

public class ObsticalNightSprites : MonoBehaviour {
	
	private ObsticalBasic _ob;
	
	public Sprite spriteNorm;
	public Sprite spriteAroundBall;
	public Sprite spriteExit;


	// Use this for initialization
	void Awake () {

		
		// Only the night scheme swaps sprites; otherwise ObsticalBasic keeps its own assigned
		// sprites.
		if(GameSettings.colourScheme == GameSettings.SCHEME_NIGHT){
			
			// Done in Awake so the swap happens before any Start runs.
			_ob = gameObject.GetComponent<ObsticalBasic>();
			_ob.spriteNorm = spriteNorm;
			_ob.spriteAroundBall = spriteAroundBall;
			_ob.spriteExit = spriteExit;
			
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
