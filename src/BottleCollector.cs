/*
 * Refills the player's health or mana to 100 when a HealthBottle or ManaBottle tagged trigger is
 * touched, then removes the bottle and plays the matching pickup sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottleCollector : MonoBehaviour {

	private PlayerController player;
	private PlayerController playerController;
	// Use this for initialization
	void Start () {

		playerController = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
		// Both fields end up holding the player's controller; only player is read by the pickup
		// handler.
		player = PlayerController.Instance;
	}

	void OnTriggerEnter2D(Collider2D other){

		if (other.gameObject.tag == "HealthBottle") {
			player.health = 100;
			player.healthBar.size = player.health;
			Destroy (other.gameObject);
			SoundManagerMine.Instance.HealthPickUpPlay ();
		}

		if (other.gameObject.tag == "ManaBottle") {
			player.mana = 100;
			player.manaBar.size = player.mana;
			Destroy (other.gameObject);
			SoundManagerMine.Instance.ManaPickUpPlay ();
		}
	}
}
