namespace GalraTix
{
	public enum eGoalType
	{
		MOVE_ON_PATH,
		MOVE_TO_POSITION
	}
}
