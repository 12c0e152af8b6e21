/*
 * Drives the player's Animator and reacts to enemy contact. PlayerController pushes speed,
 * vertical speed and grounded state into it each frame, and the speed call also turns the player
 * to face its movement. Touching an Enemy or FlyEnemy costs health and starts a blink, during
 * which the box collider is off, and death is triggered at zero health. Start reads
 * PlayerController.Instance, so that instance's Awake must already have run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimatorController : MonoBehaviour {

	/// <summary>
	/// These values index anim.parameters directly, so the Animator's parameter list must keep this
	/// order.
	/// </summary>
	private enum animParam
	{
		speed = 0, isGrounded, vSpeed, meleeAttack, rangeAttack
	}

	public static AnimatorController Instance;
	private Transform myTrans;
	private Animator anim;
	private SpriteRenderer spriteRednerAlpha;
	public bool flipLeft;
	public float damagePerHit;
	private PlayerController player;
	public bool die;

	private BoxCollider2D boxCollider;
	private Image charImage;
	private Renderer charRender;
	//The amount of time between each blink
	private float blinkFrequency = 0.1f;

	void Awake()
	{
		Instance = this;
	}

	void Start () {
		myTrans = transform;
		anim = gameObject.GetComponent<Animator> ();
		damagePerHit = PlayerController.Instance.decreaseHealthPerHit;
		player = PlayerController.Instance;
		boxCollider = GetComponent<BoxCollider2D> ();
		charImage = GetComponent<Image> ();
		charRender = GetComponent<Renderer> ();
		Debug.Log (flipLeft);
	}

	void Update(){

		if (Input.GetKeyDown (KeyCode.F)) {
			player.health = 0;
		}
	}

	/// <summary>
	/// With blinkFrequency 0.1 and 8 blinks, the collider stays off for 1.6 seconds, which stops
	/// repeat hits during that time.
	/// </summary>
	IEnumerator Blink(int numOfBlinks) {

		boxCollider.enabled = false;

		for (int i = 0; i < numOfBlinks; i++) {
			charRender.enabled = false;
			yield return new WaitForSeconds (blinkFrequency);

			charRender.enabled = true;
			yield return new WaitForSeconds (blinkFrequency);
		}

		boxCollider.enabled = true;
	}

	void OnTriggerEnter2D(Collider2D other){

		if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "FlyEnemy") {
			PlayerController.Instance.Damage (damagePerHit);
			StartCoroutine (Blink (8));

			if (PlayerController.Instance.health <= 0) {
				PlayerDie ();
			}
		}
	}

	void FlipArt(float currentSpeed){
		// Turns only when the input sign disagrees with the facing: flipLeft false and speed -1
		// rotates the player 180° about Y and sets flipLeft, while zero speed never turns it.
		if (currentSpeed < 0 && !flipLeft || currentSpeed > 0 && flipLeft) {
			Debug.Log("1");
			PlayerController.Instance.transform.Rotate (Vector3.up * 180);
			flipLeft = !flipLeft;
		}
	}

	public void UpdateSpeed(float currentSpeed)
	{
		anim.SetFloat (anim.parameters [(int)animParam.speed].nameHash, currentSpeed);
		FlipArt (currentSpeed);
	}

	public void UpdateIsGrounded(bool isGrounded)
	{
		anim.SetBool (anim.parameters [(int)animParam.isGrounded].nameHash, isGrounded);
	}

	public void UpdateMelee(bool isMelee)
	{
		
	}

	public void UpdateVerticalSpeed(float rbSpeedY)
	{
		anim.SetFloat (anim.parameters [(int)animParam.vSpeed].nameHash, rbSpeedY);
	}

	public void SetTriggerMeleeAttack()
	{
		anim.SetTrigger (anim.parameters [(int)animParam.meleeAttack].nameHash);
	}

	public void SetTriggerRangeAttack()
	{
		anim.SetTrigger ("RangeAttack");
	}

	public void PlayerDie(){
		anim.SetTrigger ("Die");
		boxCollider.enabled = false;
		player.Die ();
	}
}
