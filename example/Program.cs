// The host for the game's scripts: where the engine would load a scene and run it, this builds the
// scene in code on the engine stand-in (stubs/) and runs frames.
using System;
using UnityEngine;
using GalraTix;

public static class Program
{
	/// <summary>
	/// Arguments, as the menu sets them before a match: game mode, weapon mode, max players, player
	/// name, and the team that the local player joins (none: a spectator).
	/// </summary>
	public static void Main(string[] args)
	{
		if (args.Length > 0)
		{
			GameManager.gameMode = args[0];
		}
		if (args.Length > 1)
		{
			GameManager.gameWeaponMode = args[1];
		}
		if (args.Length > 2)
		{
			GameManager.maxPlayers = int.Parse(args[2]);
		}
		if (args.Length > 3)
		{
			GameManager.playerName = args[3];
		}
		string team = (args.Length > 4) ? args[4] : null;

		new GameObject("Main Camera").AddComponent<Camera>();

		GameManager game = CreateMatch();
		EngineHost.RunFrame(0.1f);
		PrintPlayers("Match " + GameManager.gameMode + ", " + GameManager.gameWeaponMode, game);

		if (null != team)
		{
			game.SpawnPlayer(team);
			PrintPlayers(GameManager.playerName + " joins " + team + " (room camera " + game.room.roomCamera.activeSelf + ", helper " + game.room.enableHelper.activeSelf + ")", game);
		}
		if (game.players.Count > 1)
		{
			game.RespawnPlayer(game.players[1].name);
			PrintPlayers("Respawn " + game.players[1].name, game);
		}
		game.OnRestart();
		PrintPlayers("Restart", game);

		Engine.Create();
		Console.WriteLine("Engine: " + Engine.EngineInstance.name + ", DebugManager " + (bool)Engine.EngineInstance.GetComponent<DebugManager>() + ", Renderer " + (bool)Engine.EngineInstance.GetComponent<Renderer>());
		GalraTix.GameManager settings = new GameObject("Settings").AddComponent<GalraTix.GameManager>();
		settings.ObjectsLodEnableFade = true;
		settings.ObjectsLodEnableScale = true;

		RunPath();
		RunFadeLod();
		RunRandomizeActiveChildren();
		RunButton();
	}

	/// <summary>
	/// The room as the scene holds it, with the bodies that GameManager instantiates: Team A
	/// spawns at x -20, Team B at x 20, the shared list at x 0.
	/// </summary>
	public static GameManager CreateMatch()
	{
		GameObject playerBody = new GameObject("PlayerBody");
		playerBody.AddComponent<FPScontroller>();
		GameObject hands = new GameObject("Hands");
		hands.transform.parent = playerBody.transform;
		hands.AddComponent<WeaponManager>();

		GameObject botBody = new GameObject("BotBody");
		botBody.AddComponent<AIController>();
		botBody.AddComponent<DrawPlayerName>();
		botBody.AddComponent<WeaponManager>();

		GameObject roomObject = new GameObject("Room");
		roomObject.SetActive(false);
		RoomMultiplayerMenu room = roomObject.AddComponent<RoomMultiplayerMenu>();
		GameManager game = roomObject.AddComponent<GameManager>();
		game.myPlayerPrefab = playerBody;
		game.aiPlayerPrefab = botBody;
		for (int i = 0; i < 2; i++)
		{
			room.team_1.spawnPoints.Add(new GameObject("Team A spawn").transform);
			room.team_1.spawnPoints[i].position = new Vector3(-20.0f, 0.0f, 10.0f * i);
			room.team_2.spawnPoints.Add(new GameObject("Team B spawn").transform);
			room.team_2.spawnPoints[i].position = new Vector3(20.0f, 0.0f, 10.0f * i);
			room.allSpawnPoints.Add(new GameObject("Spawn").transform);
			room.allSpawnPoints[i].position = new Vector3(0.0f, 0.0f, 30.0f + 10.0f * i);
		}
		room.roomCamera = new GameObject("RoomCamera");
		room.enableHelper = new GameObject("Helper");
		room.enableHelper.SetActive(false);
		roomObject.SetActive(true);
		return game;
	}

	static void PrintPlayers(string title, GameManager game)
	{
		Console.WriteLine(title + ":");
		foreach (GameManager.Player player in game.players)
		{
			string line = "  " + player.name + " [" + player.teamName + "]";
			if (player.shooter)
			{
				line += " at " + player.shooter.transform.position + " with " + player.shooter.GetComponentInChildren<WeaponManager>().currentWeapon;
				AIController ai = player.shooter.GetComponent<AIController>();
				if (ai)
				{
					line += ", " + ai.difficulty + ", name tag " + player.shooter.GetComponent<DrawPlayerName>().enabled;
				}
			}
			Console.WriteLine(line);
		}
	}

	static void RunPath()
	{
		Vector3[] positions = { new Vector3(0.0f, 0.0f, 5.0f), new Vector3(5.0f, 0.0f, 5.0f), new Vector3(5.0f, 0.0f, 0.0f) };
		AiWaypoint[] waypoints = new AiWaypoint[positions.Length];
		for (int i = 0; i < waypoints.Length; i++)
		{
			GameObject marker = GameObject.CreatePrimitive(PrimitiveType.Cube);
			marker.transform.position = positions[i];
			waypoints[i] = marker.AddComponent<AiWaypoint>();
			waypoints[i].Next = new AiWaypoint[0];
			if (i > 0)
			{
				waypoints[i - 1].Next = new AiWaypoint[] { waypoints[i] };
			}
		}
		waypoints[1].WaitTimer = 1.0f;

		GameObject bot = new GameObject("PathBot");
		bot.AddComponent<Rigidbody>();
		Brain brain = bot.AddComponent<Brain>();
		brain.SetGoal(new GoalMoveOnPath(waypoints[0].gameObject, 4.0f, 20.0f, 0.5f, 1.0f));
		Console.WriteLine("Path bot over waypoints " + waypoints[0].transform.position + ", " + waypoints[1].transform.position + " (waits 1 s), " + waypoints[2].transform.position + ":");
		for (int frame = 1; frame <= 100 && brain.HasGoals(); frame++)
		{
			EngineHost.RunFrame(0.1f);
			if ( (frame % 5 == 0) || !brain.HasGoals() )
			{
				Console.WriteLine("  frame " + frame + ": " + bot.transform.position + (brain.HasGoals() ? "" : ", goal done"));
			}
		}
	}

	static void RunFadeLod()
	{
		GameObject faded = GameObject.CreatePrimitive(PrimitiveType.Cube);
		faded.AddComponent<FadeLod>();
		Renderer renderer = faded.GetComponent<Renderer>();
		Console.WriteLine("FadeLod:");
		foreach (float distance in new float[] { 40.0f, 26.0f, 60.0f, 24.0f })
		{
			faded.transform.position = new Vector3(0.0f, 0.0f, distance);
			EngineHost.RunFrame(0.1f);
			Console.WriteLine("  distance " + distance + ": visible " + renderer.enabled + ", alpha " + renderer.material.color.a.ToString("F2") + ", scale " + faded.transform.localScale.x.ToString("F2"));
		}
	}

	static void RunRandomizeActiveChildren()
	{
		GameObject parent = new GameObject("Crates");
		for (int i = 0; i < 5; i++)
		{
			new GameObject("Crate " + i).transform.parent = parent.transform;
		}
		parent.SetActive(false);
		parent.AddComponent<RandomizeActiveChildren>().ActiveChildren = 2;
		parent.SetActive(true);
		Console.Write("Active children:");
		foreach (Transform child in parent.transform)
		{
			if (child.gameObject.activeSelf)
			{
				Console.Write(" " + child.gameObject.name);
			}
		}
		Console.WriteLine();
	}

	static void RunButton()
	{
		ActivateButton button = new GameObject("ActivateButton").AddComponent<ActivateButton>();
		Console.WriteLine("ActivateButton:");
		EasyButton.Press("ActivateButton");
		Console.WriteLine("  pressed: pressed " + button.GetPressed() + ", down " + button.GetDown() + ", down again " + button.GetDown());
		EngineHost.RunFrame(0.1f);
		Console.WriteLine("  next frame: pressed " + button.GetPressed() + ", down " + button.GetDown());
		EasyButton.Release("ActivateButton");
		EngineHost.RunFrame(0.1f);
		Console.WriteLine("  released: pressed " + button.GetPressed() + ", down " + button.GetDown());
	}
}
