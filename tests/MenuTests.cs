/*
 * Covers the main menu through host commands and direct engine calls, such as Start, LoadScene and
 * Social.Reset. Screen changes fade one canvas group out and the next in. Overlays hide the menu
 * or lobby until they are closed. Start reloads scene 0 on the same prefs file, which lets the
 * start count, tutorial flag and round totals carry across starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu's screens, overlays, rating, tutorial, background, social
/// and shared screens.
/// </summary>
public class MenuTests : GameTest
{
	[Fact]
	public void ScreensFadeAndPlayStaysShutUntilAWeaponIsOwned()
	{
		Assert.Equal("v1.0", TextOf("Version"));
		// With no weapon owned, Play leaves the main menu in place.
		Run("MenuUIController.ChangeScreen playMenu", "wait 0.5");
		Assert.True(Shown("MainMenu"));
		Assert.False(Shown("PlayMenu"));

		Run("MenuUIController.ChangeScreen about", "wait 0.05");
		float fading = Find<CanvasGroup>("MainMenu").alpha;
		// 0.05 seconds into a change the old screen is part way faded.
		Assert.InRange(fading, 0.01f, 0.99f);
		Run("wait 0.5");
		Assert.False(Shown("MainMenu"));
		Assert.Equal(1f, Find<CanvasGroup>("About").alpha);
		Assert.True(Find<CanvasGroup>("About").interactable);

		SkipTutorial();
		// Once the pistol is owned and the tutorial done, Play opens.
		Run("SIS.IAPManager.PurchaseProduct WEAPON_PISTOL_01", "click AboutBackButton", "wait 0.5", "click PlayButton", "wait 0.5");
		Assert.True(Shown("PlayMenu"));
		Assert.False(Shown("MainMenu"));
	}

	[Fact]
	public void OverlaysHideTheMenuAndLobbyWhileOpen()
	{
		CanvasGroup menu = Find<CanvasGroup>("Menu");
		Run("MenuUIController.OpenSettings", "wait 0.5");
		// Settings, profile, armory and chat overlays set the menu's alpha to 0 until closed.
		Assert.Equal(0f, menu.alpha);
		Assert.Equal(1f, Find<CanvasGroup>("SettingsMenu").alpha);
		Run("click SettingsBackButton", "wait 0.5");
		Assert.Equal(1f, menu.alpha);
		Assert.False(Shown("SettingsMenu"));

		Run("MenuUIController.OpenProfile", "wait 0.5");
		Assert.Equal(0f, menu.alpha);
		Run("click ProfileBackButton", "wait 0.5", "MenuUIController.OpenArmoryToCoins", "wait 0.5");
		Assert.Equal(0f, menu.alpha);
		Assert.True(Shown("CoinsGroup"));
		Assert.False(Shown("WeaponGroup"));
		Run("click CoinsBackButton", "click ArmoryBackButton", "wait 0.5", "MenuUIController.OpenChat", "wait 0.5");
		Assert.Equal(1f, Find<CanvasGroup>("ChatPanel").alpha);
		Run("click ChatBackButton", "wait 0.5");
		Assert.False(Shown("ChatPanel"));
		Assert.Equal(1f, menu.alpha);

		Run("Armory.UnlockWeapon", "Matchmaker.JoinRandomRoom", "wait 1", "LobbyUIController.OpenArmory", "wait 0.5");
		Assert.Equal(1, Host.loadedScene);
		// In the lobby, the armory overlay hides the Lobby canvas in the same way.
		Assert.Equal(0f, Find<CanvasGroup>("Lobby").alpha);
		Run("click ArmoryBackButton", "wait 0.5", "click ChatButton", "wait 0.5");
		Assert.Equal(1f, Find<CanvasGroup>("Lobby").alpha);
		Assert.True(Shown("ChatPanel"));
	}

	[Fact]
	public void RatingPromptShowsOnTheFourthStartOnly()
	{
		// The constructor's start is the first; these make the second and third.
		Start();
		Start();
		Assert.False(Shown("Rating"));
		Start();
		Assert.True(Shown("Rating"));
		Assert.False(Find<Button>("PlayButton").interactable);

		// The first Yes only changes the text to a question; the second opens the store page.
		Assert.DoesNotContain("OpenURL", Run("click YesButton"));
		Assert.StartsWith("Would you like to leave a rating?", TextOf("RatingText"));
		Assert.Contains("OpenURL: market://details?id=com.example.game", Run("click YesButton"));
		Assert.False(Shown("Rating"));
		Assert.True(Find<Button>("PlayButton").interactable);

		Start();
		// A fifth start does not ask again.
		Assert.False(Shown("Rating"));
	}

	[Fact]
	public void RatingNoClosesWithoutTheStore()
	{
		Start();
		Start();
		Start();
		Assert.DoesNotContain("OpenURL", Run("click NoButton"));
		Assert.False(Shown("Rating"));
		Assert.True(Find<Button>("PlayButton").interactable);
	}

	[Fact]
	public void TutorialLocksTheButtonsUntilItsLastPage()
	{
		Assert.EndsWith("(1/3)", TextOf("TutorialText"));
		// Buttons are not interactable until the third page is passed.
		Assert.Contains("ArmoryButton is not interactable.", Run("click ArmoryButton"));
		Run("click NextButton");
		Assert.EndsWith("(2/3)", TextOf("TutorialText"));
		Run("click NextButton");
		Assert.False(Find<Button>("ArmoryButton").interactable);
		Run("click NextButton");
		Assert.False(Shown("Tutorial"));
		Assert.True(Find<Button>("ArmoryButton").interactable);

		Start();
		// A finished tutorial is not shown on a later start.
		Assert.False(Shown("Tutorial"));
	}

	[Fact]
	public void BackgroundFollowsItsAnchorsAndTheRobotPaysWhenItRollsOver()
	{
		BgController bg = Find<BgController>("Background");
		Vector2 anchor = bg.anchors[1].anchoredPosition;
		Run("wait 2");
		// The anchors move over time, and each line is kept on its anchor's world position.
		Assert.NotEqual(anchor, bg.anchors[1].anchoredPosition);
		// Each line starts on its anchor, the canvas standing at the centre of the screen.
		Assert.Equal(bg.anchors[1].position, bg.lines[1].position);
		Assert.NotEqual(Vector3.zero, bg.anchors[1].position);

		RectTransform robot = Find<MenuRobot>("Robot").robot;
		Run("wait 1");
		Assert.True(robot.localPosition.x < -10f);
		// The robot walks left at a height of -360.
		Assert.Equal(-360f, robot.localPosition.y, 1);

		SkipTutorial();
		// 73 clicks pay nothing; the 74th pays 10 coins, so 500 becomes 510.
		for (int i = 0; i < 73; i++)
		{
			Run("click Robot");
		}
		Assert.Equal(500, Coins);
		Run("click Robot");
		Assert.Equal(510, Coins);
	}

	[Fact]
	public void SignInPostsRoundTotalsAndUnlocksTheTiersOverTheirThresholds()
	{
		Assert.Equal(0, Social.Scores["LEADERBOARD_ID_TESTLAB_ROUNDS"]);
		UPlayerPrefs.SetInt(List.rounds_testlab_key, 11);
		UPlayerPrefs.SetInt(List.rounds_yfelcorp_key, 5);
		Start();
		Assert.Equal(11, Social.Scores["LEADERBOARD_ID_TESTLAB_ROUNDS"]);
		// 11 Test Lab rounds unlock the 5 and 10 tiers, while 5 Yfel Corp rounds unlock none.
		Assert.Equal(new[] { "ACHIEVEMENT_ID_HITHERE", "ACHIEVEMENT_ID_TESTLAB_ROUNDS_10", "ACHIEVEMENT_ID_TESTLAB_ROUNDS_5" }, Social.Progress.Keys.OrderBy(k => k).ToArray());

		SkipTutorial();
		Assert.Contains("Leaderboards: 2", Run("click LeaderboardsButton"));
		Social.Reset();
		string signIn = Run("click AchievementsButton");
		// After Social.Reset, the achievements button signs in and does not list achievements.
		Assert.DoesNotContain("Achievements:", signIn);
		Assert.True(Social.localUser.authenticated);
	}

	[Fact]
	public void SharedScreensAreAddedOnceAndTheAdPaysNothing()
	{
		string[] Roots() => Host.Roots.Select(g => g.name).Where(n => n.EndsWith("(Clone)")).OrderBy(n => n).ToArray();
		string[] expected = { "Armory(Clone)", "AudioManager(Clone)", "BlackFade(Clone)", "Chat(Clone)", "Profile(Clone)", "Settings(Clone)" };
		Assert.Equal(expected, Roots());
		// Reloading scene 0 and adding a second AudioManager still leaves one of each shared
		// clone.
		Host.LoadScene(0);
		UnityEngine.Object.Instantiate(Resources.Load("AudioManager"));
		Host.Run(0.1f);
		Assert.Equal(expected, Roots());

		SkipTutorial();
		Run("click AdButton");
		Assert.True(AdsManager.watchingAd);
		Run("wait 3.5");
		Assert.False(AdsManager.watchingAd);
		// The ad runs for under 3.5 seconds and pays no coins.
		Assert.Equal(500, Coins);
		// Four button sounds: three tutorial Next clicks plus the ad button.
		Assert.Equal(4, GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioSource>().played.Count(c => c.name == "ButtonPress"));
	}
}
