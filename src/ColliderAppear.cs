/*
 * Calls Damage on every Enemy or FlyEnemy that stays inside this trigger, on each physics step,
 * for one second before the object removes itself.
 */
using UnityEngine;

public class ColliderAppear : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy (gameObject, 1);
	}

	void OnTriggerStay2D(Collider2D other){

		if (other.GetComponent<Enemy> ()) {
			other.GetComponent<Enemy> ().Damage ();
		}

		if (other.GetComponent<FlyEnemy> ()) {
			other.GetComponent<FlyEnemy> ().Damage ();
		}
	}
}
