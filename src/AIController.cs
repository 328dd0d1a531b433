using UnityEngine;

public class AIController : MonoBehaviour
{
	public enum AiDifficulty
	{
		EASY,
		NORMAL,
		HARD
	}

	public AiDifficulty difficulty = AiDifficulty.NORMAL;
}
