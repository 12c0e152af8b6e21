/*
 * Walks a ground enemy left along its local axis and turns it around at walls. Each Damage call
 * subtracts the player's strength, and at zero health Die disables the collider and plays the blow
 * sound and death animation. It also updates ScoreManager's count, score and label, may drop a
 * pickup, and tells GameManager the stage is clear once the kill count equals the level total.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public Transform checkGround;
	public Transform wallCheckTform;
	private int playerStrenght;
	private bool grounded;
	public bool isWall;
	public LayerMask enemyLayerMask;
	public GameObject enemyParticles;
	private AudioSource blow;
	public AudioClip blowClip;

	public int enemySpeed = 10;
	private Rigidbody2D body;
	private int enemyHealth = 1;

	public static Enemy Instance;
	public bool enemyDie;
	public GameObject [] dropItems;
	private int chanceOfDrop;
	private ScoreManager scoreManager;
	public bool die;
	private Animator anim;
	private PolygonCollider2D enemyCollider;

	public int scorePerSlug = 100;

	void Awake()
	{
		Instance = this;
	}

	void Start () {
		playerStrenght = PlayerController.Instance.playerStrenght;
		body = GetComponent<Rigidbody2D> ();
		blow = GetComponent<AudioSource> ();
		scoreManager = ScoreManager.Instance;
		anim = GetComponent<Animator> ();
		enemyCollider = GetComponent<PolygonCollider2D> ();
	}
	
	// Update is called once per frame
	void Update () {
		grounded = Physics2D.OverlapCircle (checkGround.position, 0.03f, enemyLayerMask); 
		// A hit on the layer mask between the enemy and wallCheckTform sets isWall, which Move
		// uses to turn around.
		isWall = Physics2D.Linecast (transform.position, wallCheckTform.position, enemyLayerMask);
		Move ();
	}

	void Move()
	{
		// Velocity is in units per second: enemySpeed 10 moves 10 units per second along local left.
		body.velocity = transform.right * -enemySpeed;

		if (isWall) {
			// Rotating 180° about Y reverses transform.right, so the next velocity set points the
			// other way.
			transform.Rotate (Vector3.up * 180);
			isWall = false;
		}	
	}

	public void Damage()
	{
		enemyHealth -= playerStrenght;

		// With enemyHealth 1 and playerStrenght 1, a single hit brings health to 0 and calls Die.
		if (enemyHealth == 0) {
			Die ();
		}	
	}

	public void Die(){
		enemyCollider.enabled = false;
		die = true;
		blow.PlayOneShot (blowClip);
		anim.SetTrigger ("SlugDie");
		Destroy (gameObject, 0.3f);
		scoreManager.killCounter++;
		scoreManager.ScoreUpdate ();
		// Integer Random.Range excludes 10 and gives 0 to 9, and DropItem spawns only on 1, a
		// one-in-ten chance.
		chanceOfDrop = Random.Range (0, 10);
		DropItem ();
		scoreManager.killCounterText.text = scoreManager.killCounter + "/" + scoreManager.amountInLevel.ToString();
		if(scoreManager.killCounter == scoreManager.amountInLevel)
		{
			GameManager.Instance.StageClear ();		
		}
	}

	void DropItem()
	{
		int itemIndex = UnityEngine.Random.Range (0, dropItems.Length);
		if (chanceOfDrop == 1) {
			Instantiate (dropItems [itemIndex], transform.position, Quaternion.identity);
		}
	}
}
