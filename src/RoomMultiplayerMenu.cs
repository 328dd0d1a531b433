using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The room's teams and spawn points, and the scene objects that GameManager switches when the
/// local player joins the battle.
/// </summary>
public class RoomMultiplayerMenu : MonoBehaviour
{
	[System.Serializable]
	public class Team
	{
		public string teamName = "";
		public List<Transform> spawnPoints = new List<Transform>();
	}

	public Team team_1 = new Team();
	public Team team_2 = new Team();
	public List<Transform> allSpawnPoints = new List<Transform>();

	[System.NonSerialized]
	public bool joinedBattle = false;

	public GameObject enableHelper;
	public GameObject roomCamera;
}
