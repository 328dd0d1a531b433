/// <summary>
/// The cheats, off unless the menu switches them on.
/// </summary>
public class GlobalManager
{
	public static bool FLY_ON = false;
	public static bool DOUBLE_SPEED = false;
}
