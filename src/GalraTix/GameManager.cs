/*
 * Holds the global LOD settings that FadeLod reads, exposed through the static Instance. The first
 * GameManager to wake sets Instance; any later one only logs an error.
 */
using UnityEngine;

namespace GalraTix
{
	[AddComponentMenu("GalraTix/Managers/GameManager")]
	public class GameManager : MonoBehaviour
	{
		public static GameManager Instance = null;

		public bool ObjectsLodEnableFade = false;
		public bool ObjectsLodEnableScale = false;
		public float ObjectsLodStart = 25.0f;
		public float ObjectsLodEnd = 50.0f;

		void Awake()
		{
			if (null == Instance)
			{
				Instance = this;
			}
			else
			{
				Debug.LogError("Error GameManager has more then one instance.");
			}
		}
	}
}
