/*
 * Enables the child of the root panel whose index equals the selected control type's enum value
 * and disables every other child.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour 
{	
	public static ControlsManager Instance;

    [SerializeField] private GameObject _rootPanel;

	/// <summary>
	/// The enum order must match the child order under _rootPanel; for example, Platformer (value
	/// 4) selects the fifth child.
	/// </summary>
	public enum ControlType {JoystickTouchArea, JoystickJoystick, Joystick, CarControls, Platformer}
	[SerializeField] private ControlType _controlType;

    private void Awake()
    {
        Instance = this;
    }

    void Start () 
	{
		InitializeControls();
	}
	
	void InitializeControls()
	{
		for(int i = 0; i < _rootPanel.transform.childCount; i++)
		{
			var joystickChild = _rootPanel.transform.GetChild(i).gameObject;
			joystickChild.SetActive (i == (int)_controlType);
		}
	}
}
