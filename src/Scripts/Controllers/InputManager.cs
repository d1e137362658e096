/*
 * A lazily created singleton that merges Unity's keyboard input with public fields that other code
 * can set. Each axis getter prefers the keyboard and falls back to its field. Each key getter is
 * true if either the key or its flag is set. ActionKey1 reads E with GetKeyDown, so the key counts
 * only on the frame it goes down, while its flag counts for as long as it stays true.
 */
using UnityEngine;

public class InputManager
{
	private static InputManager _instance;

	public static InputManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new InputManager();
			}
			return _instance;
		}
	}

	#region Touch input
	public float horizontalAxis;
	public float verticalAxis;
	public bool shiftPressed;
	public bool cntrlPressed;
	public bool spacePressed;
	public bool actionKey1Pressed;
	#endregion

	public float mouseRotateSensiblity = 2f;

	public float GetHorizontalAxis()
	{
		float axis = Input.GetAxis("Horizontal");
		// Only an exact 0 lets the field through. A keyboard value of 0.3 wins over any value the
		// field holds.
		return axis != 0f ? axis : horizontalAxis;
	}

	public float GetVerticalAxis()
	{
		float axis = Input.GetAxis("Vertical");
		return axis != 0f ? axis : verticalAxis;
	}

	public bool GetShiftKey()
	{
		return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || shiftPressed;
	}

	public bool GetCntrlKey()
	{
		return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || cntrlPressed;
	}

	public bool GetSpaceKey()
	{
		return Input.GetKey(KeyCode.Space) || spacePressed;
	}

	public bool ActionKey1()
	{
		return Input.GetKeyDown(KeyCode.E) || actionKey1Pressed;
	}
}
