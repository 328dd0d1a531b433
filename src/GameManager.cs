/*
 * Sets up and runs a local match from static settings: mode, player count, player name and weapon
 * mode. Awake builds the players list with the local player at index 0 and AI players after it,
 * assigns TDM teams and spawns every AI player. Each spawn destroys the previous shooter and
 * instantiates a prefab at a random spawn point for its team. It then configures the weapon and,
 * for AI players, the name label and difficulty from substrings of gameWeaponMode. RespawnPlayer
 * and OnRestart reuse the same spawn methods; the local player spawns only when SpawnPlayer
 * receives a team.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Static fields keep their values across scene loads and are read here in Awake and in the
	/// spawn methods.
	/// </summary>
	public static string mapName = "";
	public static string gameMode = "DM";
	public static string playerName = "Player";
	public static int roundDuration = 600;
	public static int maxPlayers = 2;
	public static string gameWeaponMode = "All weapons";
	/// <summary>
	/// GetWeaponFromWeaponMode picks entries by fixed index, so reordering this array changes which
	/// weapon each mode gives.
	/// </summary>
	public static string[] weapons = {"Deagle", "MP5KA4", "STW-25", "M87T" ,"Blaser R93", "RPG", "M79"};

	public GameObject myPlayerPrefab;
	public GameObject aiPlayerPrefab;

	public RoomMultiplayerMenu room;

	[System.NonSerialized]
	public List<Player> players;
	[System.NonSerialized]
	public int Team1Score = 0;
	[System.NonSerialized]
	public int Team2Score = 0;
	[System.NonSerialized]
	public Player myPlayer;

	/// <summary>
	/// Pool of AI names. GetRandomName removes each name it returns, so names do not repeat within
	/// one GameManager.
	/// </summary>
	private List<string> names = new List<string>() {"ANDY", "ARLIE","BERNIE", "BRAIDY", "CASIMIR", "CASS", "DARWIN", 
		"DAVID", "ELIOTT", "ERNIE", "FREEMAN", "GABBY", "GARLAND", "GERARD",
		"HARLEY", "IRVIN"};

	public class Player
	{
		public string name = "";
		public int kills = 0;
		public int deaths = 0;
		public GameObject shooter;
		public string teamName = "";
	}

	void Awake () 
	{
		// RoomMultiplayerMenu must be on the same GameObject. Its team names are set here before
		// the team assignment below uses them.
		room = GetComponent<RoomMultiplayerMenu>();

		players = new List<Player>();

		room.team_1.teamName = "Team A";
		room.team_2.teamName = "Team B";

		for (int i = 0; i < maxPlayers; i++)
		{
			Player player = new Player();
			if (i == 0)
			{
				myPlayer = player;
				player.name = playerName;
				player.teamName = "Spectators";
			}
			else
			{
				player.name = GetRandomName();
				if (gameMode == "TDM")
				{
					// For example, maxPlayers 4 puts i=1 on Team A and i=2 and i=3 on Team B,
					// while maxPlayers 2 puts the only AI on Team B. Outside TDM, AI players keep
					// an empty team name.
					player.teamName = (i < maxPlayers / 2) ? room.team_1.teamName : room.team_2.teamName;
				}
			}
			players.Add(player);
		}

		SpawnAiPlayers();
	}

	void Start()
	{
		EventsManager.Register( OnEvent);
	}

	void Update () 
	{
	}

	void OnDestroy()
	{
		EventsManager.UnRegister( OnEvent);
	}

	public void OnRestart()
	{
		Team1Score = 0;
		Team2Score = 0;

		foreach (var player in players)
		{
			player.kills = 0;
			player.deaths = 0;
		}

		// A spectating local player is not spawned. SpawnAiPlayers skips index 0 either way.
		if (myPlayer.teamName != "Spectators")
		{
			SpawnPlayer(myPlayer.teamName);
		}

		SpawnAiPlayers();
	}

	public Player GetPlayerByName(string name)
	{
		foreach (var player in players)
		{
			if (player.name.CompareTo(name) == 0)
			{
				return player;
			}
		}
		return null;
	}

	public void SpawnPlayer(string teamName)
	{
		// Unity's object test is false for a destroyed shooter as well as a missing one.
		if (myPlayer.shooter)
		{
			Destroy(myPlayer.shooter);
		}

		room.joinedBattle = true;
		room.enableHelper.SetActive(true);

		myPlayer.teamName = teamName;
		// Team A uses its own spawn points only in TDM and all spawn points otherwise. Any other
		// team name uses Team B's points.
		if (teamName == room.team_1.teamName)
		{
			if (gameMode == "TDM")
			{
				int idx = Random.Range(0, room.team_1.spawnPoints.Count);
				myPlayer.shooter = Instantiate(myPlayerPrefab, room.team_1.spawnPoints[idx].position, room.team_1.spawnPoints[idx].rotation) as GameObject;
				myPlayer.shooter.name = myPlayer.name;
			}
			else
			{
				int idx = Random.Range(0, room.allSpawnPoints.Count);
				myPlayer.shooter = Instantiate(myPlayerPrefab, room.allSpawnPoints[idx].position, room.allSpawnPoints[idx].rotation) as GameObject;
				myPlayer.shooter.name = myPlayer.name;
			}
		}
		else
		{
			int idx = Random.Range(0, room.team_2.spawnPoints.Count);
			myPlayer.shooter = Instantiate(myPlayerPrefab, room.team_2.spawnPoints[idx].position, room.team_2.spawnPoints[idx].rotation) as GameObject;
			myPlayer.shooter.name = myPlayer.name;
		}

		room.roomCamera.SetActive(false);
		
		WeaponManager weaponManager = myPlayer.shooter.GetComponentInChildren<WeaponManager>();
		// "All weapons" unlocks the full set; the starting weapon still comes from
		// GetWeaponFromWeaponMode with player=true.
		if (gameWeaponMode.Contains("All weapons"))
		{
			weaponManager.enableAllWeapons = true;
		}
		weaponManager.SetWeapon( GetWeaponFromWeaponMode());

		if (GlobalManager.FLY_ON)
		{
			FlyCheatToPlayer(true);
		}
		if (GlobalManager.DOUBLE_SPEED)
		{
			DoubleSpeedCheatToPlayer(true);
		}
	}

	public void SpawnAiPlayers()
	{
		// Starts at 1 because index 0 is the local player.
		for (int i = 1; i < players.Count; i++)
		{
			SpawnAiPlayer(i);
		}
	}

	public void SpawnAiPlayer(int idx)
	{
		Player player = players[idx];
		
		if (player.shooter)
		{
			Destroy(player.shooter);
		}
		
		// Same spawn choice as SpawnPlayer. Because AI players outside TDM have an empty team
		// name, they spawn on Team B's points.
		if (player.teamName == room.team_1.teamName)
		{
			if (gameMode == "TDM")
			{
				int spawnIdx = Random.Range(0, room.team_1.spawnPoints.Count);
				player.shooter = Instantiate(aiPlayerPrefab, room.team_1.spawnPoints[spawnIdx].position, room.team_1.spawnPoints[spawnIdx].rotation) as GameObject;
				player.shooter.name = player.name;
			}
			else
			{
				int spawnIdx = Random.Range(0, room.allSpawnPoints.Count);
				player.shooter = Instantiate(aiPlayerPrefab, room.allSpawnPoints[spawnIdx].position, room.allSpawnPoints[spawnIdx].rotation) as GameObject;
				player.shooter.name = player.name;
			}
		}
		else
		{
			int spawnIdx = Random.Range(0, room.team_2.spawnPoints.Count);
			player.shooter = Instantiate(aiPlayerPrefab, room.team_2.spawnPoints[spawnIdx].position, room.team_2.spawnPoints[spawnIdx].rotation) as GameObject;
			player.shooter.name = player.name;
		}
		
		// BroadcastMessage reaches every SetWeapon receiver on the shooter and its children.
		player.shooter.BroadcastMessage("SetWeapon", GetWeaponFromWeaponMode(false));

		// Name labels are shown only for Team A AI players.
		player.shooter.GetComponent<DrawPlayerName>().enabled = (player.teamName == room.team_1.teamName);

		AIController.AiDifficulty diff = AIController.AiDifficulty.NORMAL;
		// Chaos or Impossible takes precedence over Easy when several words appear; no match
		// leaves NORMAL.
		if ( (gameWeaponMode.Contains("Chaos") || gameWeaponMode.Contains("Impossible")))
		{
			diff = AIController.AiDifficulty.HARD;
		}
		else if (gameWeaponMode.Contains("Easy"))
		{
			diff = AIController.AiDifficulty.EASY;
		}
		player.shooter.GetComponent<AIController>().difficulty = diff;
	}

	public void RespawnPlayer(string playerName)
	{
		int playerIdx = -1;
		// Index 0 respawns the local player in its current team, other indices respawn as AI, and
		// an unknown name does nothing.
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].name.CompareTo(playerName) == 0)
			{
				playerIdx = i;
				break;
			}
		}

		if (playerIdx >= 0)
		{
			if (playerIdx == 0)
			{
				SpawnPlayer(myPlayer.teamName);
			}
			else
			{
				SpawnAiPlayer(playerIdx);
			}
		}
	}

	void OnEvent(EventsManager sender, GameEventArgs _event) 
	{
		switch ( _event.nType ) 
		{
		case eEventType.PLAYER_DEAD:
		{


		} break;

		default:
		break;
		}
	}

	public void FlyCheatToPlayer(bool enable)
	{
		if (myPlayer.shooter)
		{
			FPScontroller controller = myPlayer.shooter.GetComponent<FPScontroller>();
			controller.movement.enableGravity = !enable;
			controller.flyOn = enable;
		}
	}

	public void DoubleSpeedCheatToPlayer(bool enable)
	{
		if (myPlayer.shooter)
		{
			FPScontroller controller = myPlayer.shooter.GetComponent<FPScontroller>();
			// The cheat values are exactly double the normal ones, and passing false restores the
			// normal values.
			controller.movement.WalkSpeed = (enable) ? 13.0f : 6.5f;
			controller.movement.RunSpeed = (enable) ? 23.0f : 11.5f;
		}
	}

	private string GetRandomName()
	{
		int idx = Random.Range(0, names.Count);
		string name = names[idx];
		names.RemoveAt(idx);
		return name;
	}

	public static string GetWeaponFromWeaponMode(bool player = true)
	{
		// Used when no mode word matches. The checks run in order, so a mode containing several
		// words uses the first one listed here.
		string weaponName = weapons[1];
		if (gameWeaponMode.Contains("All weapons"))
		{
			if (player)
			{
				weaponName = weapons[1];
			}
			else
			{
				// The int overload of Random.Range excludes its upper bound, so AI players never
				// draw the last entry, while the player's Rand and Impossible draws cover the
				// whole array.
				weaponName = weapons[Random.Range(0, weapons.Length - 1)];
			}
		}
		else if (gameWeaponMode.Contains("Rand"))
		{
			if (player)
			{
				weaponName = weapons[Random.Range(0, weapons.Length)];
			}
			else
			{
				weaponName = weapons[Random.Range(0, weapons.Length - 1)];
			}
		}
		else if (gameWeaponMode.Contains("RPG"))
		{
			weaponName = weapons[5];
		}
		else if (gameWeaponMode.Contains("Sniper"))
		{
			weaponName = weapons[4];
		}
		else if (gameWeaponMode.Contains("Machine gun"))
		{
			weaponName = weapons[2];
		}
		else if (gameWeaponMode.Contains("Pistol"))
		{
			weaponName = weapons[0];
		}
		else if (gameWeaponMode.Contains("Impossible"))
		{
			if (player)
			{
				weaponName = weapons[Random.Range(0, weapons.Length)];
			}
			else
			{
				weaponName = weapons[5];
			}
		}

		return weaponName;
	}
}
