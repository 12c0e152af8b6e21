/*
 * Locks every level button from index AvailableLevel onward, with a default of 1, so with
 * AvailableLevel 3 buttons 0 to 2 stay usable.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelButtonManager : MonoBehaviour {

	public Button [] levelButton;
	private int availableLevel;

	// Use this for initialization
	void Start () {
		availableLevel = PlayerPrefs.GetInt ("AvailableLevel", 1);

		for (int i = availableLevel; i < levelButton.Length; i++) {

			levelButton [i].interactable = false;

		}
	}
}
