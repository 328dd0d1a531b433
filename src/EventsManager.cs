public enum eEventType
{
	PLAYER_DEAD
}

public class GameEventArgs : System.EventArgs
{
	public eEventType nType;
}

public class EventsManager
{
	public delegate void GameEventHandler(EventsManager sender, GameEventArgs _event);

	private static GameEventHandler s_handlers;

	public static void Register(GameEventHandler handler)
	{
		s_handlers += handler;
	}

	public static void UnRegister(GameEventHandler handler)
	{
		s_handlers -= handler;
	}
}
