using UnityEngine;

public class OpenAll : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		OpenAllLevels ();
	}

	public void OpenAllLevels()
	{
		// Writing 20 takes the counter past the world-two threshold that MenuManager checks.
		if(Input.GetKeyDown(KeyCode.O))
		{
			PlayerPrefs.SetInt ("NumberOfLayer", 20);
			Debug.Log ("OPEN");
		}
	}
}
