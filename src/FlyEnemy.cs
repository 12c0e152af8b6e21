/*
 * Flies straight toward the player at 2 units per second and mirrors its sprite to face them. On
 * death it runs the same score, drop and stage-clear steps as the ground enemy. The cached player
 * transform is refreshed through GameManager's OnPlayerInstantiate event after a respawn, and Move
 * and Turn look the player up again whenever the reference is missing.
 */
using UnityEngine;

public class FlyEnemy : MonoBehaviour {

	private Transform player;
	private Transform tform;
	private bool flip;
	private int playerStrenght;
	private bool die;
	private int chanceOfDrop;
	public GameObject [] dropItems;
	private AudioSource blow;
	public AudioClip blowClip;
	private ScoreManager scoreManager;
	private Animator anim;
	private CircleCollider2D flyCollider;

	private float speed = 2;
	private int enemyHealth = 1;

	void Awake()
	{
		tform = transform;
	}
	
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		playerStrenght = PlayerController.Instance.playerStrenght;
		scoreManager = ScoreManager.Instance;
		anim = GetComponent<Animator> ();
		flyCollider = GetComponent<CircleCollider2D> ();
		blow = GetComponent<AudioSource> ();
		// Subscribing here and removing the handler in OnDestroy stops GameManager from calling
		// into a destroyed enemy.
		GameManager.Instance.OnPlayerInstantiate += FindPlayer;
	}

	private void FindPlayer(){
		player = GameObject.FindGameObjectWithTag ("Player").transform;
	}

	private void OnDestroy(){
		GameManager.Instance.OnPlayerInstantiate -= FindPlayer;
	}

	// Update is called once per frame
	void Update () {
		Turn ();
		Move ();
	}

	void Move()
	{
		// A destroyed player compares as false, so the enemy skips this frame's movement while
		// looking the player up again.
		if (!player) {
			FindPlayer ();
			return;
		}
		// At 60 frames per second this moves 2 × 1/60 ≈ 0.033 units per frame, never past the
		// player's position.
		tform.position = Vector2.MoveTowards (tform.position, player.position, speed * Time.deltaTime);
	}

	void Turn()
	{
		if (!player) {
			FindPlayer ();
			return;
		}

		// flip records whether the scale is mirrored; each flip negates localScale.x once, so the
		// sprite turns only when the player crosses to the other side.
		if (tform.position.x < player.position.x && !flip) {
			FlipingRight ();
		} else if (tform.position.x > player.position.x && flip) {
			FlipingLeft ();
		}

	
	}

	public void Damage()
	{
		enemyHealth -= playerStrenght;

		if (enemyHealth == 0) {
			Die ();
		}	
	}

	private void FlipingRight()
	{
		flip = true;
		Vector3 theScale = tform.localScale;
		theScale.x *= -1;
		tform.localScale = theScale;
	}

	private void FlipingLeft()
	{
		flip = false;
		Vector3 theScale = tform.localScale;
		theScale.x *= -1;
		tform.localScale = theScale;
	}

	public void Die(){
		flyCollider.enabled = false;
		die = true;
		anim.SetTrigger ("FlyDie");
		blow.PlayOneShot (blowClip);
		Destroy (gameObject,1f);
		scoreManager.killCounter++;
		scoreManager.ScoreUpdate ();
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
