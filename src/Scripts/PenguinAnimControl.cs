/*
 * Loops a penguin sprite through six frames at 15 per second, but only while its obstacle has
 * neither hit the ball nor started exiting. Whenever the last frame shows, it asks the game
 * controller for a small snow particle near the penguin.
 */
using UnityEngine;

public class PenguinAnimControl : MonoBehaviour {
	
	private GameController _gc;
	
	public Sprite sf_00;
	public Sprite sf_01;
	public Sprite sf_02;
	public Sprite sf_03;
	public Sprite sf_04;		
	public Sprite sf_05;		

	private Sprite[] _sprites;
	private SpriteRenderer _sr;	
	private ObsticalBasic _ob;
	
	private int fps = 15;
	
	
	// Use this for initialization
	void Awake () {
		_sr = renderer as SpriteRenderer;	
		_sprites = new Sprite[]{sf_00, sf_01, sf_02, sf_03, sf_04, sf_05}; 
		
		   
	
	}
	
	void Start() {		
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_ob = gameObject.GetComponent<ObsticalBasic>();
	}
	
	// Update is called once per frame
	void Update () {	
		
		if(_ob.hitball || _ob.exiting){
			return;
		}
		
		// The frame comes from time since the level loaded, not from a counter: at 1.0 s, 15 % 6
		// gives frame 3.
		int index = (int)(Time.timeSinceLevelLoad * fps);
		index = index % _sprites.Length;
		_sr.sprite = _sprites[index];
		
		// The last frame lasts several Updates, and each of them spawns one particle.
		if(index == _sprites.Length-1){
			Vector3 pos = transform.position;
			pos.x += Random.Range(1, 5) * 0.05f;
			pos.y += Random.Range(1, 3) * 0.05f;
			// Integer Random.Range excludes its maximum, so vx falls in 0.15–1.35 and vy in
			// 1.5–2.7.
			float vx = 1.5f * (Random.Range(1,10)*0.1f);
			float vy = 1.5f * (Random.Range(5,10)*0.2f);
			_gc.createTinySnowParticle(pos, new Vector2(vx, vy) );    
		}
	}
}
