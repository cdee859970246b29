/*
 * Plays a match on scene 2 or 3 through host commands and checks world panels, scoreboard, waves,
 * station upgrades and game over pay. Tests mostly reach the map through ToMatch or ToMap. They
 * move the player, add points, kills or damage by command, and then read member values or the
 * "show" dump. Coins start at 500, and the pistol costs 400. For example, the 900 game over pay
 * leaves 1000 after the pistol's 400 is taken from the starting 500.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A match (scenes 2 and 3): world panels, scoreboard, waves, upgrades, the void, HUD
/// messages, game over with its pay and ranks, and the in-match menus.
/// </summary>
public class MatchTests : GameTest
{
	/// <summary>
	/// From the menu to a map through the lobby, voting with that lobby button.
	/// </summary>
	protected void ToMap(string voteButton)
	{
		// The vote button picks the map: TestLabButton leads to scene 2 and YfelCorpButton to
		// scene 3.
		Run("SIS.IAPManager.PurchaseProduct WEAPON_PISTOL_01", "Matchmaker.JoinRandomRoom", "wait 1", "click " + voteButton, "LobbyManager.PlayerReady true", "wait 1");
	}

	protected static int Robots()
	{
		// Counts root objects named "Robot(Clone)", the spawned enemies.
		return Host.Roots.Count(g => g.name == "Robot(Clone)");
	}

	protected static void KillRobots()
	{
		// ToArray fixes the list of robots before any of them is destroyed.
		foreach (GameObject robot in Host.Roots.Where(g => g.name == "Robot(Clone)").ToArray())
		{
			Object.Destroy(robot);
		}
	}

	/// <summary>
	/// A member printed by the host, e.g. "WorldUIInputController.upgrading".
	/// </summary>
	protected string Value(string member)
	{
		// Trims the host's printed value so it compares as a bare string such as "False".
		return Run(member).Trim();
	}

	[Fact]
	public void WorldPanelsShowNearThePlayerFadeFlipAndHide()
	{
		ToMatch();
		string near = Run("show");
		// Near the spawn the Health panel is fully shown, Fall half faded, and Speed shown
		// flipped.
		Assert.Contains("Stations/HealthStation: group alpha 1\n", near);
		Assert.Contains("Stations/FallStation: group alpha 0.5\n", near);
		Assert.Contains("Stations/SpeedStation: group alpha 1 rotated", near);
		Assert.Contains("Stations/WeaponStation/WeaponButton/Price: \"1000\"", near);

		Run("PlayerScore.ChangePoints 1000", "click WeaponButton", "wait 5");
		// A weapon upgrade bought for 1000 points raises the next price to 1500.
		Assert.Equal("1500", TextOf("Price"));
		UnityEngine.UI.Text price = Find<UnityEngine.UI.Text>("Price");

		// Behind the Carry station, which hides, the next upgrade's price still shows.
		Run("PlayerScore.ChangePoints 1500", "click WeaponButton");
		// Moving to x -4 hides the Health, Fall and Carry panels and fades Speed to 0.28; the
		// Price label kept from before still updates to 2000.
		Find<Transform>("Player").position = new Vector3(-4f, 0f, 0f);
		string far = Run("wait 5", "show");
		Assert.Equal("2000", price.text);
		Assert.DoesNotContain("HealthStation", far);
		Assert.DoesNotContain("FallStation", far);
		Assert.Contains("Stations/SpeedStation: group alpha 0.28 rotated", far);
		Assert.DoesNotContain("CarryStation", far);

		Find<Transform>("Player").position = new Vector3(0f, 0f, -3f);
		// At z -3 the Speed panel is fully shown again and no longer flipped.
		Assert.Contains("Stations/SpeedStation: group alpha 1\n", Run("wait 0.1", "show"));
	}

	[Fact]
	public void ScoreboardShowsARowPerPlayer()
	{
		ToMatch();
		Run("PhotonServer.AddPlayer Carl", "PhotonServer.SetPlayerProperties Carl \"points=300,kills=4,revives=1\"",
			"PlayerScore.ChangePoints 150", "PlayerScore.ChangeKills 2", "PlayerScore.ChangeRevives 1", "wait 0.6");
		string board = Run("show");
		Assert.Contains("Row0/Name: \"ROBOTSPLAYER\"", board);
		// Row0 is the local player under the default name; Row1 is the remote Carl with his
		// properties.
		Assert.Contains("Row0/Points: \"150\"\nWorldUI/Scoreboard/Row0/Kills: \"2\"\nWorldUI/Scoreboard/Row0/Revives: \"1\"", board);
		Assert.Contains("Row1/Name: \"Carl\"\nWorldUI/Scoreboard/Row1/Points: \"300\"\nWorldUI/Scoreboard/Row1/Kills: \"4\"\nWorldUI/Scoreboard/Row1/Revives: \"1\"", board);

		Run("PhotonServer.RemovePlayer Carl", "wait 0.6");
		// A leaving player's row is removed after the 0.6 second refresh.
		Assert.Null(GameObject.Find("Row1"));
	}

	[Fact]
	public void WavesStartAndPauseAsTheRobotsAreCleared()
	{
		ToMatch();
		Run("wait 2");
		Assert.Equal("WAVE 1", TextOf("Wave"));
		Run("wait 0.5");
		// Wave 1 shows after 2 seconds and has spawned four robots half a second later.
		Assert.Equal(4, Robots());

		KillRobots();
		Run("wait 1.5");
		// Clearing the robots pauses the wave within 1.5 seconds and plays the round end sound.
		Assert.Equal("PAUSED", TextOf("Wave"));
		Assert.Equal("AudioManager(Clone) played [RoundEnded]", Value("SoundEffectsManager.source"));
		Run("wait 5");
		Assert.Equal("WAVE 2", TextOf("Wave"));
		Run("wait 2");
		// Five seconds of pause start wave 2, which spawns six robots.
		Assert.Equal(6, Robots());
	}

	[Fact]
	public void LateJoiner_ShowsTheRoundInPlayAndEndsItAsTheNewMaster()
	{
		Run("SIS.IAPManager.PurchaseProduct WEAPON_PISTOL_01", "PhotonServer.AddRoom Alpha 4 \"state=in game,round=2,map=1,visible=true,roundactive=true\" 1", "Matchmaker.JoinRandomRoom", "wait 2");
		Assert.Equal(2, Host.loadedScene);
		Assert.Equal("WAVE 2", TextOf("Wave"));
		// A late joiner sees the room's wave number but spawns no robots of its own.
		Assert.Equal(0, Robots());

		Run("PhotonServer.RemovePlayer \"Player 1\"", "wait 3");
		// As the new master, this client ends the round in play, pauses, and then starts wave 3
		// with robots.
		Assert.Equal("PAUSED", TextOf("Wave"));
		Run("wait 5");
		Assert.Equal("WAVE 3", TextOf("Wave"));
		Run("wait 2");
		Assert.True(Robots() > 0);
	}

	[Fact]
	public void AStationBuysAPerkOverTimeWithPoints()
	{
		ToMatch();
		Run("click HealthButton");
		// Without enough points the health station does not start an upgrade.
		Assert.Equal("False", Value("WorldUIInputController.upgrading"));

		Run("PlayerScore.ChangePoints 9000", "click HealthButton", "wait 2");
		// The bar fills at 20% a second, so it shows 0.40 after 2 seconds; points are taken only
		// when it completes at 5 seconds.
		Assert.Contains("HealthStation/Bar: image UpgradeBar, scale (0.40, 1.00)", Run("show"));
		Assert.Equal("9000", Value("PlayerScore.Points"));
		Run("wait 3");
		Assert.Equal("150", Value("PlayerHealth.maxHealth"));
		// 9000 - 2500 = 6500, and max health rises to 150.
		Assert.Equal("6500", Value("PlayerScore.Points"));
		Assert.Contains("HealthStation/HealthButton/Name: \"Tough Skin\"\nStations/HealthStation/HealthButton/Price: \"2500\"", Run("show"));
		// The Hornet station stays locked and its button is not interactable while the Hornet is
		// unowned.
		Assert.True(Shown("Lock"));
		Assert.False(Find<UnityEngine.UI.Button>("HornetButton").interactable);
		Assert.Equal("Hornet", Find<SetVariables>("HornetButton").nameText.text);
	}

	[Fact]
	public void HornetStation_UnlocksOnceOwnedAndSellsNothing()
	{
		Run("SIS.DBManager.IncreaseFunds coins 2000", "SIS.IAPManager.PurchaseProduct WEAPON_SMG_01");
		ToMatch();
		Assert.False(Shown("Lock"));
		Run("PlayerScore.ChangePoints 9000", "click HornetButton", "wait 5");
		Assert.Equal("9000", Value("PlayerScore.Points"));
		// Owning the Hornet removes the lock, but its station takes no points and gives no
		// upgrade.
		Assert.Equal("0", Value("WeaponUpgrades.upgradeLevel"));
	}

	[Fact]
	public void Upgrades_RefuseOwnedOrMaxedAndDownedCancelsAndClearsPerks()
	{
		ToMatch();
		Run("PlayerScore.ChangePoints 21000", "click HandsButton", "wait 5");
		Assert.Equal("True", Value("Inputs.SwiftHands"));
		Run("click HandsButton");
		// An owned perk cannot be bought again.
		Assert.Equal("False", Value("WorldUIInputController.upgrading"));

		// With the hands perk a bar fills at 80 a second, in 1.25 s.
		for (int i = 0; i < 5; i++)
		{
			Run("click WeaponButton", "wait 1.3");
		}
		// Five upgrades reach the cap, where the price reads MAX and further clicks start nothing.
		Assert.Equal("5", Value("WeaponUpgrades.upgradeLevel"));
		Assert.Equal("MAX", TextOf("Price"));
		Assert.Equal("8000", Value("PlayerScore.Points"));
		Run("click WeaponButton");
		Assert.Equal("False", Value("WorldUIInputController.upgrading"));

		Run("click CarryButton", "wait 1.3", "click FallButton", "wait 1.3", "click SpeedButton", "wait 1.3", "click HealthButton", "wait 0.6");
		// The health bar is at 0.49 when the downed state hits.
		Assert.Contains("HealthStation/Bar: image UpgradeBar, scale (0.49, 1.00)", Run("show"));
		Run("PlayerHealth.TakeDamage 100", "wait 1");
		Assert.Equal("False", Value("WorldUIInputController.upgrading"));
		// Going down cancels the health upgrade uncharged, so 8000 minus the carry, fall and speed
		// prices leaves 2500.
		Assert.Equal("2500", Value("PlayerScore.Points"));
		// Going down also returns every perk to its base value.
		Assert.Equal("100", Value("PlayerHealth.maxHealth"));
		Assert.Equal("5", Value("PlayerMovement.speed"));
		Assert.Equal("False", Value("Inputs.SwiftHands"));
		Assert.Equal("True", Value("PlayerMovement.takesFallDamage"));
		Assert.Equal("120", Value("WeaponController.carryAmount"));
	}

	[Fact]
	public void TheVoidPutsThePlayerBackOnTheSpawnPoint()
	{
		ToMatch();
		Find<Transform>("Player").position = new Vector3(3f, -30f, 7f);
		Run("VoidController.OnTriggerEnter Body");
		// Touching the void returns the player from (3, -30, 7) to the spawn at (-4, 0, 0).
		Assert.Equal("Player (-4.00, 0.00, 0.00)", Value("Inputs.LocalPlayer"));
	}

	[Fact]
	public void HudMessagesShowOneAtATime()
	{
		ToMatch();
		Run("HUDMessage.AddHUDMessage Double points!", "HUDMessage.AddHUDMessage Robots incoming", "wait 0.3");
		// The second message waits while the first shows at full alpha; by 1.5 seconds it has
		// replaced the first, and both have faded out 1.5 seconds later.
		Assert.Equal("Double points!", TextOf("HUDMessage"));
		Assert.Equal("HUDMessage alpha 1", Value("HUDMessage.messageTextCanvasGroup"));
		Run("wait 1.2");
		Assert.Equal("Robots incoming", TextOf("HUDMessage"));
		Run("wait 1.5");
		Assert.Contains("WorldUI/HUDMessage: group alpha 0,", Run("show"));
	}

	[Fact]
	public void GameOverCountsTheMatchAndPaysItOnce()
	{
		ToMap("TestLabButton");
		Run("wait 3");
		KillRobots();
		Run("wait 8");
		Assert.Equal(2, RobotController.CurrentRound);
		Run("PlayerScore.ChangeKills 60", "PlayerScore.ChangeRevives 4", "PlayerHealth.TakeDamage 100", "wait 0.5");
		// The coins are paid at game over while the Credits label counts up from 0: 500 - 400 +
		// 900 = 1000.
		Assert.Contains("WorldUI/GameOver/Credits: \"0\"", Run("show"));
		Assert.Equal(1000, SIS.DBManager.GetFunds("coins"));

		Run("wait 1.5", "touch");
		string over = Run("show");
		// Round 2, 60 kills and 4 revives make (2 - 1) x 100 + 60 x 10 + 4 x 50 = 900.
		Assert.Contains("GameOver/Rounds: \"2\"\nWorldUI/GameOver/Kills: \"60\"\nWorldUI/GameOver/Revives: \"4\"\nWorldUI/GameOver/Credits: \"900\"", over);
		Assert.Contains("IAPCanvas/MessageBox/Message: \"900 coins have been added to your balance!\"", over);
		// The finished match adds a round to the Test Lab total.
		Assert.Equal(1, UPlayerPrefs.GetInt(List.rounds_testlab_key));
		Run("wait 11");
		Assert.Null(GameObject.Find("IAPCanvas"));
	}

	[Fact]
	public void GameOver_ComesWhenEveryPlayerIsDownedAndPaysOnce()
	{
		ToMap("YfelCorpButton");
		Run("wait 3");
		KillRobots();
		Run("wait 8", "PhotonServer.AddPlayer Bob", "PlayerScore.ChangeKills 3", "PlayerScore.ChangeRevives 1", "PlayerHealth.TakeDamage 100", "wait 1");
		// With Bob still up, going down alone neither ends the game nor pays.
		Assert.Equal("GameOver (inactive)", Value("GameOverUIController.gameOverScreen"));
		Assert.Equal(100, SIS.DBManager.GetFunds("coins"));

		// The kill added after Bob goes down comes after game over and is not counted.
		Run("PhotonServer.SetPlayerProperties Bob \"downed=true\"", "wait 1", "PlayerScore.ChangeKills 1", "wait 1");
		Assert.Equal("GameOver", Value("GameOverUIController.gameOverScreen"));
		// (2 - 1) x 100 + 3 x 10 + 1 x 50, as coins and XP, once.
		Assert.Equal(180, SIS.DBManager.GetFunds("coins") - 100);
		Assert.Equal(180, UPlayerPrefs.GetInt(List.total_xp_key));
		Assert.Equal(1, UPlayerPrefs.GetInt(List.rounds_yfelcorp_key));
		Assert.Equal(0, UPlayerPrefs.GetInt(List.rounds_testlab_key));
	}

	[Fact]
	public void GameOver_CountsToTheEndAndTheXpBarLevelsUp()
	{
		ToMatch();
		Run("wait 2", "PlayerScore.ChangeKills 60", "PlayerHealth.TakeDamage 100", "wait 8");
		// The level up notice comes first: 600 XP passes the 500 needed for level 1.
		Assert.Equal("Level up!\\nYou reached level 1", Value("IAPMessage.messageText").Trim('"'));
		Run("wait 15");
		string over = Run("show");
		Assert.Contains("GameOver/Credits: \"600\"", over);
		Assert.Contains("GameOver/CurrentRank: \"1\"", over);
		// After the count the coin notice follows, and 600 - 500 = 100 XP into level 1's 750.
		Assert.Contains("GameOver/XpDetails: \"100XP / 750XP\"", over);
		Assert.Equal("\"600 coins have been added to your balance!\"", Value("IAPMessage.messageText"));
	}

	[Fact]
	public void Rank_FollowsTheLevelXpTable()
	{
		Run("LevelController.AddXP 500");
		// The rank info is read once and then checked after each AddXP below, showing that the
		// same object tracks later XP.
		RankInfo rank = LevelController.current.GetRankInfo();
		// At exactly 500 XP the player is still level 0, with nothing left to reach level 1.
		Assert.Equal((0, 500, 0, 1), (rank.level, rank.xpDoneThisLevel, rank.xpLeftThisLevel, rank.nextLevel));
		Run("LevelController.AddXP 1");
		Assert.Equal((1, 1, 749), (rank.level, rank.xpDoneThisLevel, rank.xpLeftThisLevel));
		// The table's end (21500 in all) and one more level at its last entry, 5000.
		Run("LevelController.AddXP 26000");
		// 26501 - 21500 = 5001, one level past the table's end with 1 XP over.
		Assert.Equal((11, 1, 4999, "Rank2"), (rank.level, rank.xpDoneThisLevel, rank.xpLeftThisLevel, rank.rankIcon.name));
		Run("LevelController.AddXP 1000000");
		// 1,026,501 XP would be about 200 levels past the table, but the level stops at 100, with
		// the Rank12 icon.
		Assert.Equal((100, 100, "Rank12"), (rank.level, rank.nextLevel, rank.nextRankIcon.name));
	}

	[Fact]
	public void SettingsAndChatOpenFromTheWorldUi()
	{
		ToMatch();
		Run("click SettingsButton", "wait 0.5");
		string open = Run("show");
		// Opening settings turns off the waiting canvas; closing it brings back the waiting text.
		Assert.Contains("WorldUI/WaitingUI: canvas off", open);
		Assert.Contains("Settings(Clone)/SettingsMenu: group alpha 1", open);
		Run("click SettingsBackButton", "wait 0.5");
		Assert.Contains("WorldUI/WaitingUI/WaitingText: \"Hold out against the robots!\"", Run("show"));

		Run("click ChatButton", "wait 0.5");
		Assert.Equal("ChatPanel alpha 1", Value("ChatUIController.chatGroup"));
		Run("click ChatBackButton", "wait 0.5");
		// Closing the chat fades its panel to 0 and locks it.
		Assert.Equal("ChatPanel alpha 0 locked", Value("ChatUIController.chatGroup"));
	}
}
