/*
 * Forwards on-screen button presses to the current PlayerController.Instance; horizontal input is
 * stored in hInput and applied by the player's Update every frame until another value, such as 0,
 * arrives.
 */
using UnityEngine;

public class DynamicButtonControl : MonoBehaviour {
	

	public void ForButtons(float horizontalInput)
	{
		PlayerController.Instance.hInput = horizontalInput;
		PlayerController.Instance.anim.UpdateSpeed (horizontalInput);
	}

	public void Jump()
	{
		PlayerController.Instance.Jump ();
	}

	public void Melee()
	{
		PlayerController.Instance.MeleeAttack ();
	}

	public void Range()
	{
		PlayerController.Instance.RangeAttack ();
	}
}
