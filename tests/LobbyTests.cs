/*
 * Puts the player in a room's lobby through the matchmaker with the pistol bought, then adds fake
 * remote players and properties through PhotonServer commands. Assertions then read the lobby
 * rows, vote counts and countdown from the "show" dump and check which scene the host loads. Scene
 * 1 is the lobby. A Test Lab vote (map 1) loads scene 2, and a Yfel Corp vote (map 2) loads scene
 * 3.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The lobby (scene 1): its rows and votes, how and where the match starts, the rank cap,
/// leaving and pausing.
/// </summary>
public class LobbyTests : GameTest
{
	/// <summary>
	/// From the menu into a new room's lobby, the pistol bought.
	/// </summary>
	protected void ToLobby()
	{
		// Buying the pistol through the store manager is needed because the lobby is only reached
		// with a weapon owned.
		Run("SIS.IAPManager.PurchaseProduct WEAPON_PISTOL_01", "Matchmaker.JoinRandomRoom", "wait 1");
	}

	[Fact]
	public void LobbyShowsThePlayersAndStartsTheVotedMapWhenAllAreReady()
	{
		ToLobby();
		// Bob's properties fill his row: rank 12 shows the Rank2 icon, ready false shows a red
		// mark, and map 2 counts as a Yfel Corp vote.
		Run("PhotonServer.AddPlayer Bob", "PhotonServer.SetPlayerProperties Bob \"ready=false,rank=12,ping=40,map=2\"", "wait 0.5");
		string lobby = Run("show");
		Assert.Contains("Canvas/Lobby/PlayerCount: \"2/4 Players\"", lobby);
		Assert.Contains("Canvas/Lobby/Slot1/Name: \"Bob\"", lobby);
		Assert.Contains("Canvas/Lobby/Slot1/Rank: \"12\"", lobby);
		Assert.Contains("Canvas/Lobby/Slot1/RankIcon: image Rank2", lobby);
		Assert.Contains("Canvas/Lobby/Slot1/Ping: \"40ms\"", lobby);
		Assert.Contains("Canvas/Lobby/Slot1/Ready: image ReadyMark color (1, 0, 0, 1)", lobby);
		Assert.Contains("Canvas/Lobby/YfelCorpVotes: \"1\"", lobby);

		Run("click YfelCorpButton", "click ReadyButton", "wait 1");
		lobby = Run("show");
		Assert.Contains("Canvas/Lobby/YfelCorpVotes: \"2\"", lobby);
		Assert.Contains("Canvas/Lobby/Slot0/Ready: image ReadyMark color (0, 1, 0, 1)", lobby);
		// Readying starts a 60 second countdown that shows 58 after the waits; with Bob not ready,
		// the lobby stays loaded.
		Assert.Contains("Canvas/Lobby/TimeUntilStart: \"Time until start: 58\"", lobby);
		Assert.Equal(1, UnityEngine.Host.loadedScene);

		Run("PhotonServer.SetPlayerProperties Bob \"ready=true\"", "wait 1");
		// Once every player is ready the voted map loads without waiting for the countdown.
		Assert.Equal(3, UnityEngine.Host.loadedScene);
	}

	[Fact]
	public void Countdown_StartsTheMatchOnlyOnceNobodyIsBuyingCoins()
	{
		ToLobby();
		Run("click ArmoryButton", "wait 0.5", "click CoinsShopButton");
		// The coin panel is left through its own back button only.
		Assert.Contains("no active ArmoryBackButton", Run("click ArmoryBackButton", "wait 62"));
		// While a player is in the coin shop the "cs" property is true and the countdown holds at
		// 1 even after 62 seconds.
		Assert.Equal(true, PhotonNetwork.player.customProperties["cs"]);
		Assert.Equal("Time until start: 1", TextOf("TimeUntilStart"));
		Assert.Equal(1, UnityEngine.Host.loadedScene);

		Run("click CoinsBackButton", "wait 2");
		// Leaving the shop lets the countdown finish; with no clear vote either map scene may
		// load.
		Assert.Contains(UnityEngine.Host.loadedScene, new[] { 2, 3 });
	}

	[Fact]
	public void Countdown_IsTakenOverByANewMaster()
	{
		Run("SIS.IAPManager.PurchaseProduct WEAPON_PISTOL_01", "PhotonServer.AddRoom Gamma 4 \"state=in lobby,round=0,visible=true\" 1", "Matchmaker.JoinRandomRoom", "wait 3");
		Assert.False(PhotonNetwork.isMasterClient);
		// A joiner who is not master does not run the countdown, so it still reads 60.
		Assert.Equal("Time until start: 60", TextOf("TimeUntilStart"));

		Run("PhotonServer.RemovePlayer \"Player 1\"", "wait 3");
		Assert.True(PhotonNetwork.isMasterClient);
		// After the master leaves, this client becomes master and counts down itself: 60 to 58 in
		// the 3 seconds.
		Assert.Equal("Time until start: 58", TextOf("TimeUntilStart"));
	}

	[Fact]
	public void MapVote_MajorityPicksItsMapAndATiePicksEitherAtRandom()
	{
		ToLobby();
		Run("PhotonServer.AddPlayer Bob", "PhotonServer.AddPlayer Carl", "PhotonServer.SetPlayerProperties Bob \"map=1,ready=true\"",
			"PhotonServer.SetPlayerProperties Carl \"map=1,ready=true\"", "click YfelCorpButton", "click ReadyButton", "wait 1");
		// Two map 1 votes against one Yfel Corp vote load scene 2 and store map 1 in the room.
		Assert.Equal(2, UnityEngine.Host.loadedScene);
		Assert.Equal(1, PhotonNetwork.room.customProperties["map"]);

		HashSet<int> tied = new HashSet<int>();
		// Each seed resets the server, restarts on the same prefs and replays a 1 to 1 tie; over
		// eight seeds both map scenes must appear.
		for (int seed = 0; seed < 8; seed++)
		{
			PhotonServer.Reset();
			UnityEngine.Random.InitState(seed);
			Start();
			ToLobby();
			Run("PhotonServer.AddPlayer Bob", "PhotonServer.SetPlayerProperties Bob \"map=2,ready=true\"", "click TestLabButton", "click ReadyButton", "wait 1");
			tied.Add(UnityEngine.Host.loadedScene);
		}
		Assert.Equal(new HashSet<int> { 2, 3 }, tied);
	}

	[Fact]
	public void LeavingOrPausingAwayFromAnAd_ReturnsToTheMenu()
	{
		ToLobby();
		Run("AdsManager.ShowRewardedAd", "wait 4");
		Assert.Equal(1, UnityEngine.Host.loadedScene);
		Assert.True(PhotonNetwork.inRoom);

		// A pause, unlike 4 seconds of rewarded ad, takes the player out of the room back to the
		// menu while staying connected.
		UnityEngine.Host.Broadcast("OnApplicationPause", true);
		Run("wait 1");
		Assert.Equal(0, UnityEngine.Host.loadedScene);
		Assert.False(PhotonNetwork.inRoom);
		Assert.True(PhotonNetwork.connectedAndReady);

		Run("Matchmaker.JoinRandomRoom", "wait 1");
		Assert.Equal(1, UnityEngine.Host.loadedScene);
		Run("click LeaveButton", "wait 1");
		Assert.Equal(0, UnityEngine.Host.loadedScene);
		Assert.False(PhotonNetwork.inRoom);
	}
}
