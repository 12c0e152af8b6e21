/*
 * Moves the player from hInput each frame and handles ground checks, jump and double jump, melee
 * and mana-costing ranged attacks, health loss and death. Update drives the Rigidbody2D and passes
 * vertical speed, grounded state and speed to AnimatorController, whose speed call also turns the
 * player. Death either shows GameManager's die menu or, after a retry, restarts the scene three
 * seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {

	public LayerMask playerMask;
	public bool jump;
	public bool doubleJump;
	public float speed = 10.0f;
	public float jumpVelocity = 10.0f;
	public float doubleJumpVelocity = 10.0f;
	public bool canMoveInAir = true;
	public GameObject bullet;
	public Transform gun;
	public float fireRate = 0.5f;
	private float fireRateRange = 0.3f;
	public int playerStrenght = 1;
	private float verticalSpeed;

	public float health = 100;
	public float mana = 100;
	private Transform myTrans;
	public Transform tagGround;
	public float decreaseHealthPerHit = 10;
	public float decreaseManaPerRangeAttack = 25;
	public float strenghtJumpDie = 100;

	private Rigidbody2D myBody;
	public bool isGrounded;
	public float hInput;
	public static PlayerController Instance;
	public AnimatorController anim;

	private float nextFire;
	private float nextFireRange;

	public Scrollbar healthBar;
	public Scrollbar manaBar;

	private BoxCollider2D boxCollider;
	private CircleCollider2D circleCollider;
	public bool die;

	void Awake()
	{
		Instance = this;
	}

	void Start () {
		Initialize ();
	}

	void Update () {
		if (die) {
			PlayerDieRotation ();
		}

		// A 0.3-radius overlap on playerMask at tagGround counts as standing, and standing clears
		// both jump flags.
		isGrounded = Physics2D.OverlapCircle (tagGround.position, 0.3f, playerMask);

		anim.UpdateVerticalSpeed (myBody.velocity.y);
		anim.UpdateIsGrounded (isGrounded);
		if (isGrounded) {
			jump = false;
			doubleJump = false;
		}
		
		DoubleJump ();
		Move (hInput);
		anim.UpdateSpeed (hInput);
	}

	void Move(float horizontalInput)
	{
		if (!canMoveInAir && !isGrounded) {
			return;
		}

		Vector2 vel = myBody.velocity;
		// Only x is replaced, so gravity and jump speed in y carry over; hInput -1 with speed 10
		// gives -10 units per second.
		vel.x = horizontalInput * speed;
		myBody.velocity = vel;
	}

	public void Jump()
	{
		jump = true;
		if(isGrounded)
		{
			myBody.velocity += jumpVelocity * Vector2.up;
			SoundManagerMine.Instance.JumpPlay ();

		}

	
	}

	public void DoubleJump()
	{
		// Pressing Jump while airborne sets jump without adding velocity, so this fires on the
		// next Update; zeroing y first makes the result exactly doubleJumpVelocity upward,
		// whatever the fall speed.
		if(doubleJump == false && jump == true && isGrounded == false)
		{
			myBody.velocity = new Vector2(myBody.velocity.x, 0 );
			myBody.velocity += doubleJumpVelocity * Vector2.up;
			SoundManagerMine.Instance.JumpPlay ();
			doubleJump = true;

		}
	}

	public void MeleeAttack()
	{
		anim.SetTriggerMeleeAttack ();
		SoundManagerMine.Instance.MeleeSwingPlay ();
	}

	public void RangeAttack()
	{
		// With 100 mana and a cost of 25, four shots are possible, and after the first the bar
		// shows 0.75.
		if (mana >= decreaseManaPerRangeAttack) {
			Instantiate (bullet, gun.position, gun.rotation * ((AnimatorController.Instance.flipLeft) ? Quaternion.AngleAxis(180, Vector3.right) : Quaternion.AngleAxis(0, Vector3.right)));

			anim.SetTriggerRangeAttack ();
			mana -= decreaseManaPerRangeAttack;
			manaBar.size = mana / 100;
		}
	}

	public void Damage(float value){
		health -= value;
		// Each default hit of 10 takes 100 health to 90 and the bar to 0.9.
		healthBar.size = health / 100;
		SoundManagerMine.Instance.DamagePlay ();
	}

	public void Die(){
		myBody.AddForce (Vector2.up * strenghtJumpDie, ForceMode2D.Impulse);
		boxCollider.enabled = false;
		circleCollider.enabled = false;
		die = true;
		Destroy (gameObject, 10f);
		if (!GameManager.Instance.retry) {
			GameManager.Instance.DieMenuAppear ();
			SoundManagerMine.Instance.DiePlay ();
		} else {
			// Invoke finds the method by name, so renaming IfPlayerAlreadyRetry breaks this call.
			Invoke ("IfPlayerAlreadyRetry", 3f);
			SoundManagerMine.Instance.DiePlay ();
		}
    }

	private void PlayerDieRotation(){
		transform.Rotate (Vector3.forward * 1000 * Time.deltaTime);
	}
	public void Initialize()
	{
		myBody = GetComponent<Rigidbody2D> ();
		myTrans = GetComponent<Transform> ();
		Debug.Log (tagGround);
		anim = AnimatorController.Instance;
		boxCollider = GetComponent<BoxCollider2D> ();
		circleCollider = GetComponent<CircleCollider2D> ();
		// Health and Mana must exist as active scene objects, since GameObject.Find only returns
		// active ones.
		healthBar = GameObject.Find ("Health").GetComponent<Scrollbar> ();
		manaBar = GameObject.Find ("Mana").GetComponent<Scrollbar> ();
	}

	public void StartMoving(float horizontalInput)
	{
		hInput = horizontalInput;
		anim.UpdateSpeed (horizontalInput);
	}

	public void IfPlayerAlreadyRetry()
	{
		GameManager.Instance.Restart ();
	}
}
