/*
 * Plays the AudioSource found on the same object at Start whenever Click is called.
 */
using UnityEngine;

public class ClickSound : MonoBehaviour {

	public AudioSource click;

	void Start () {
		click = GetComponent<AudioSource> ();
	}
	
	public void Click()
	{
		click.Play ();
	}
}
