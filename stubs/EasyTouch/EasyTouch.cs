// Stand-in for the Easy Touch plug-in, a touch screen device library: a caller presses and releases
// named buttons, which raises the plug-in's events and keeps the touch count.
public static class EasyButton
{
	public delegate void ButtonHandler(string buttonName);

	public static event ButtonHandler On_ButtonDown;
	public static event ButtonHandler On_ButtonUp;

	public static void Press(string buttonName)
	{
		EasyTouch.s_touchCount++;
		if (null != On_ButtonDown)
		{
			On_ButtonDown(buttonName);
		}
	}

	public static void Release(string buttonName)
	{
		if (EasyTouch.s_touchCount > 0)
		{
			EasyTouch.s_touchCount--;
		}
		if (null != On_ButtonUp)
		{
			On_ButtonUp(buttonName);
		}
	}
}

public static class EasyTouch
{
	internal static int s_touchCount = 0;

	public static int GetTouchCount()
	{
		return s_touchCount;
	}
}
