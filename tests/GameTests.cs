/*
 * Tests cover match setup, player and bot spawning, respawn, restart, weapon choice by mode and
 * the activate button, all against the engine host. Each test sets static GameManager fields
 * first, then builds a match with Program.CreateMatch and advances frames with
 * EngineHost.RunFrame. The static fields and cheat flags outlive each test, so every test sets the
 * ones it depends on. The SceneTest base clears the scene and cheats, and test parallelization is
 * off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
	/// <summary>
	/// Sets the mode, weapon mode, player count and local name before building the match, then runs
	/// one 0.1 s frame; every caller reads the match only after that frame.
	/// </summary>
	static GameManager CreateMatch(string gameMode, string weaponMode, int maxPlayers)
	{
		GameManager.gameMode = gameMode;
		GameManager.gameWeaponMode = weaponMode;
		GameManager.maxPlayers = maxPlayers;
		GameManager.playerName = "Hero";
		GameManager game = Program.CreateMatch();
		EngineHost.RunFrame(0.1f);
		return game;
	}

	[Fact]
	public void MatchSetupSplitsBotsBetweenTeamsInTdm()
	{
		GameManager game = CreateMatch("TDM", "All weapons", 17);

		// The local player is always players[0] and starts as a spectator with no body.
		Assert.Same(game.myPlayer, game.players[0]);
		Assert.Equal("Hero", game.myPlayer.name);
		Assert.Equal("Spectators", game.myPlayer.teamName);
		Assert.False(game.myPlayer.shooter);
		// With maxPlayers 17 the local player takes one slot, leaving 16 bots with distinct names,
		// split 7 to Team A and 9 to Team B.
		GameManager.Player[] bots = game.players.Skip(1).ToArray();
		Assert.Equal(16, bots.Select(bot => bot.name).Distinct().Count());
		Assert.Equal(7, bots.Count(bot => bot.teamName == "Team A"));
		Assert.Equal(9, bots.Count(bot => bot.teamName == "Team B"));
		foreach (GameManager.Player bot in bots)
		{
			Assert.Equal(bot.name, bot.shooter.name);
			// Spawn points differ by team: Team A at x = -20, Team B at x = 20.
			Assert.Equal((bot.teamName == "Team A") ? -20.0f : 20.0f, bot.shooter.transform.position.x);
		}
	}

	[Fact]
	public void MatchSetupSpawnsDmBotsWithoutTeamAtTeamBPoints()
	{
		GameManager game = CreateMatch("DM", "All weapons", 3);

		// DM bots get an empty team name but still spawn at the Team B point, x = 20.
		Assert.All(game.players.Skip(1), bot => Assert.Equal("", bot.teamName));
		Assert.All(game.players.Skip(1), bot => Assert.Equal(20.0f, bot.shooter.transform.position.x));
	}

	[Fact]
	public void SpawnPlayerJoinsTeamWithModeWeaponAndReplacesBody()
	{
		GameManager game = CreateMatch("TDM", "All weapons", 2);

		game.SpawnPlayer("Team A");
		GameObject body = game.myPlayer.shooter;
		WeaponManager weapons = body.GetComponentInChildren<WeaponManager>();
		Assert.Equal("Team A", game.myPlayer.teamName);
		Assert.Equal("Hero", body.name);
		// The player's body takes the local name and the Team A point.
		Assert.Equal(-20.0f, body.transform.position.x);
		Assert.True(weapons.enableAllWeapons);
		Assert.Equal("MP5KA4", weapons.currentWeapon);
		Assert.True(game.room.joinedBattle);
		Assert.False(game.room.roomCamera.activeSelf);
		Assert.True(game.room.enableHelper.activeSelf);
		Assert.False(body.GetComponent<FPScontroller>().flyOn);
		Assert.Equal(6.5f, body.GetComponent<FPScontroller>().movement.WalkSpeed);

		game.SpawnPlayer("Team B");
		// Unity's bool conversion of a destroyed object is false, so this checks that the earlier
		// body was destroyed when the player switched teams.
		Assert.False(body);
		Assert.Equal(20.0f, game.myPlayer.shooter.transform.position.x);
	}

	[Fact]
	public void SpawnPlayerWithCheatsFliesAtDoubleSpeed()
	{
		// The cheat flags are set before the match is built; the SceneTest constructor resets them
		// for the next test.
		GlobalManager.FLY_ON = true;
		GlobalManager.DOUBLE_SPEED = true;
		GameManager game = CreateMatch("DM", "Sniper", 2);

		game.SpawnPlayer("Team A");
		FPScontroller controller = game.myPlayer.shooter.GetComponent<FPScontroller>();
		// In DM the player lands at x = 0 even though "Team A" was requested.
		Assert.Equal(0.0f, game.myPlayer.shooter.transform.position.x);
		Assert.False(game.myPlayer.shooter.GetComponentInChildren<WeaponManager>().enableAllWeapons);
		Assert.Equal("Blaser R93", game.myPlayer.shooter.GetComponentInChildren<WeaponManager>().currentWeapon);
		Assert.True(controller.flyOn);
		Assert.False(controller.movement.enableGravity);
		// 13 is the 6.5 walk speed from the previous test, doubled.
		Assert.Equal(13.0f, controller.movement.WalkSpeed);
		Assert.Equal(23.0f, controller.movement.RunSpeed);
	}

	[Fact]
	public void SpawnAiPlayerSendsWeaponAndShowsNameTagsOnTeamAOnly()
	{
		GameManager game = CreateMatch("TDM", "Pistol", 4);

		// Bots hold WeaponManager on the body root, while the player's is found with
		// GetComponentInChildren.
		Assert.All(game.players.Skip(1), bot => Assert.Equal("Deagle", bot.shooter.GetComponent<WeaponManager>().currentWeapon));
		Assert.All(game.players.Skip(1), bot => Assert.Equal(bot.teamName == "Team A", bot.shooter.GetComponent<DrawPlayerName>().enabled));
		// This proves at least one Team A bot exists, so the name-tag check above covers the
		// enabled case.
		Assert.Contains(game.players, bot => bot.teamName == "Team A");
	}

	[Theory]
	[InlineData("Chaos Easy", AIController.AiDifficulty.HARD)]
	[InlineData("Impossible", AIController.AiDifficulty.HARD)]
	[InlineData("Easy", AIController.AiDifficulty.EASY)]
	[InlineData("Pistol", AIController.AiDifficulty.NORMAL)]
	public void SpawnAiPlayerSetsDifficultyByMode(string weaponMode, AIController.AiDifficulty difficulty)
	{
		GameManager game = CreateMatch("DM", weaponMode, 2);

		Assert.Equal(difficulty, game.players[1].shooter.GetComponent<AIController>().difficulty);
	}

	[Fact]
	public void RespawnPlayerSpawnsThatPlayerAgain()
	{
		GameManager game = CreateMatch("DM", "All weapons", 3);
		GameObject bot1Body = game.players[1].shooter;
		GameObject bot2Body = game.players[2].shooter;

		// Only the named player's body is replaced; the other bot keeps the same object.
		game.RespawnPlayer(game.players[2].name);
		Assert.Same(bot1Body, game.players[1].shooter);
		Assert.False(bot2Body);
		Assert.True(game.players[2].shooter);

		bot2Body = game.players[2].shooter;
		// An unknown name changes nothing.
		game.RespawnPlayer("Nobody");
		Assert.Same(bot2Body, game.players[2].shooter);

		// The player has to join a team first so that RespawnPlayer has a body to replace.
		game.SpawnPlayer("Team B");
		GameObject playerBody = game.myPlayer.shooter;
		game.RespawnPlayer("Hero");
		Assert.False(playerBody);
		Assert.NotNull(game.myPlayer.shooter.GetComponent<FPScontroller>());
		Assert.Equal(20.0f, game.myPlayer.shooter.transform.position.x);

		Assert.Same(game.players[2], game.GetPlayerByName(game.players[2].name));
		Assert.Null(game.GetPlayerByName("Nobody"));
	}

	[Fact]
	public void OnRestartResetsScoresAndRespawnsBots()
	{
		GameManager game = CreateMatch("TDM", "All weapons", 3);
		game.Team1Score = 3;
		game.Team2Score = 2;
		game.players[1].kills = 4;
		game.players[0].deaths = 1;
		GameObject botBody = game.players[1].shooter;

		game.OnRestart();
		Assert.Equal(0, game.Team1Score + game.Team2Score + game.players[1].kills + game.players[0].deaths);
		// Restart destroys every body, including the local player's, and respawns only the bots
		// while the player has not joined a team.
		Assert.False(game.myPlayer.shooter);
		Assert.False(botBody);
		Assert.True(game.players[1].shooter);

		game.SpawnPlayer("Team A");
		GameObject playerBody = game.myPlayer.shooter;
		// Once the player has joined Team A, a restart respawns them at x = -20.
		game.OnRestart();
		Assert.False(playerBody);
		Assert.Equal(-20.0f, game.myPlayer.shooter.transform.position.x);
	}

	[Theory]
	[InlineData("All weapons", "MP5KA4")]
	[InlineData("RPG Chaos", "RPG")]
	[InlineData("Sniper", "Blaser R93")]
	[InlineData("Machine gun", "STW-25")]
	[InlineData("Pistol Easy", "Deagle")]
	[InlineData("Unknown", "MP5KA4")]
	public void PlayerWeaponFollowsMode(string weaponMode, string weapon)
	{
		// GetWeaponFromWeaponMode is static and needs no match; an unknown mode falls back to
		// "MP5KA4".
		GameManager.gameWeaponMode = weaponMode;

		Assert.Equal(weapon, GameManager.GetWeaponFromWeaponMode());
	}

	[Fact]
	public void RandomWeaponsLeaveTheLastOutForBots()
	{
		string[] last = { GameManager.weapons[GameManager.weapons.Length - 1] };
		foreach (string weaponMode in new[] { "All weapons", "Rand" })
		{
			GameManager.gameWeaponMode = weaponMode;
			// 300 draws with the false argument must yield every weapon except the last one in the
			// array and nothing else.
			string[] picks = Enumerable.Range(0, 300).Select(i => GameManager.GetWeaponFromWeaponMode(false)).Distinct().ToArray();
			Assert.Equal(GameManager.weapons.Except(last).OrderBy(w => w), picks.OrderBy(w => w));
		}
		GameManager.gameWeaponMode = "Rand";
		// With the default argument, "Rand" can also produce the last weapon.
		Assert.Contains(last[0], Enumerable.Range(0, 300).Select(i => GameManager.GetWeaponFromWeaponMode()));
		GameManager.gameWeaponMode = "Impossible";
		// In "Impossible" mode the false argument always gives "RPG", while the default argument
		// can still give the last weapon.
		Assert.Equal("RPG", GameManager.GetWeaponFromWeaponMode(false));
		Assert.Contains(last[0], Enumerable.Range(0, 300).Select(i => GameManager.GetWeaponFromWeaponMode()));
	}

	[Fact]
	public void ActivateButtonTracksPressAndDown()
	{
		ActivateButton button = new GameObject("Button").AddComponent<ActivateButton>();

		// Pressing a different button name does not count as this button.
		EasyButton.Press("OtherButton");
		Assert.False(button.GetPressed());
		EasyButton.Release("OtherButton");

		EasyButton.Press("ActivateButton");
		Assert.True(button.GetPressed());
		// GetDown stays true on repeated calls within the same frame and turns false after a frame
		// runs.
		Assert.True(button.GetDown());
		Assert.True(button.GetDown());
		EngineHost.RunFrame(0.1f);
		Assert.True(button.GetPressed());
		Assert.False(button.GetDown());
		EasyButton.Release("ActivateButton");
		Assert.False(button.GetPressed());

		EasyButton.Press("ActivateButton");
		// Releasing another button does not release this one, but after the next frame GetPressed
		// reports false even though the button was never released.
		EasyButton.Release("OtherButton");
		Assert.True(button.GetPressed());
		EngineHost.RunFrame(0.1f);
		Assert.False(button.GetPressed());
	}
}
