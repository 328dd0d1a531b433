/*
 * Tracks the on-screen button named "ActivateButton" through EasyButton down and up events.
 * GetPressed reports whether it is held, and GetDown reports a down flag that the next Update
 * clears once it has been read. Both flags also clear in any frame where EasyTouch reports no
 * touches.
 */
using UnityEngine;

public class ActivateButton : MonoBehaviour
{
	private bool Pressed = false;
	private bool Down = false;
	private bool ResetDown = false;

	void OnEnable()
	{
		EasyButton.On_ButtonDown += On_ButtonDown;
		EasyButton.On_ButtonUp += On_ButtonUp;
	}
	
	void OnDisable()
	{
		EasyButton.On_ButtonDown -= On_ButtonDown;
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	
	void OnDestroy()
	{
		EasyButton.On_ButtonDown -= On_ButtonDown;
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}

	void Update()
	{
		if (ResetDown)
		{
			ResetDown = false;
			Down = false;
		}

		if (EasyTouch.GetTouchCount() == 0)
		{
			Pressed = false;
			Down = false;
		}
	}

	private void On_ButtonDown(string buttonName)
	{
		if (buttonName == "ActivateButton")
		{
			Pressed = true;
			Down = true;
		}
	}
	
	private void On_ButtonUp(string buttonName)
	{
		if (buttonName == "ActivateButton")
		{
			Pressed = false;
			Down = false;
		}
	}

	public bool GetPressed() { return Pressed; }
	public bool GetDown() 
	{
		// Reading the flag sets ResetDown, so the next Update clears Down. Every read before that
		// Update returns the same value.
		bool downActual = Down;
		ResetDown = true;
		return downActual;
	}
}
