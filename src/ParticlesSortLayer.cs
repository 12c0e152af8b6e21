using UnityEngine;

public class ParticlesSortLayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Puts the particles on the "Enemy" sorting layer, which has to exist in the project
		// settings.
		GetComponent<ParticleSystem> ().GetComponent<Renderer>().sortingLayerName = "Enemy";
	}
}
