/*
 * Counts down ten seconds, drawing the remainder on decisonBar, and restarts the level through
 * GameManager when time runs out, unless Disappear hides the panel first.
 */
using UnityEngine.UI;
using UnityEngine;

public class PanelDisappear : MonoBehaviour {

	public Scrollbar decisonBar;
	public float timeToDecion = 10f;

	// Update is called once per frame
	void Update () {
		
		BarProgress ();
		if (timeToDecion <= 0) {
			GameManager.Instance.Restart ();
		}
	}

	public void Disappear()
	{
		gameObject.SetActive (false);
	}

	void BarProgress()
	{
		timeToDecion -= Time.deltaTime;
		decisonBar.size = timeToDecion / 10;
	}

}
