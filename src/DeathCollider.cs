using UnityEngine;

public class DeathCollider : MonoBehaviour {


	void OnColliderEnter(Collider other)
	{
		Debug.Log ("1");
		Destroy (other.gameObject);
	}

}
