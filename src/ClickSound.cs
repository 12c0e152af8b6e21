using UnityEngine;

public class ClickSound : MonoBehaviour {

	public AudioSource click;

	void Satrt () {
		click = GetComponent<AudioSource> ();
	}
	
	public void Click()
	{
		click.Play ();
	}
}
