/*
 * Destroys any object whose collider enters this trigger, whatever its tag.
 */
using UnityEngine;

public class DeathCollider : MonoBehaviour {


	void OnTriggerEnter2D(Collider2D other)
	{
		Debug.Log ("1");
		Destroy (other.gameObject);
	}

}
