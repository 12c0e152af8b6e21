/*
 * Calls Damage once on an Enemy or FlyEnemy when its collider enters this trigger.
 */
using UnityEngine;

public class MeleeAttackScript : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other){

		if (other.GetComponent<Enemy> ()) {
			other.GetComponent<Enemy> ().Damage ();
		}

		if (other.GetComponent<FlyEnemy> ()) {
			other.GetComponent<FlyEnemy> ().Damage ();
		}
	}
}
