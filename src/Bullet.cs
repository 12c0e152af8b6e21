/*
 * Moves a spawned projectile along its local right axis at speed and calls Damage on any Enemy or
 * FlyEnemy tagged collider it passes through.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	private Rigidbody2D body;
	private Vector2 shootDirection;
	public float speed = 10;

	void Start () {
		body = GetComponent<Rigidbody2D> ();
		body.velocity = transform.right * speed;
	}
		
	// Update is called once per frame
	void Update () {
		Destroy (gameObject, 2f);
	}

	void OnTriggerEnter2D(Collider2D other){

		if (other.gameObject.tag == "Enemy") {
			other.GetComponent<Enemy> ().Damage ();
		}

		if (other.gameObject.tag == "FlyEnemy") {
			other.gameObject.GetComponent<FlyEnemy> ().Damage ();
		}
	}
}
