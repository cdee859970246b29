/*
 * Drives the play menu's quick play, custom game and room browser against the fake PhotonServer.
 * Rooms are added with their properties and player counts. Assertions then check the joined room,
 * master status and loaded scene. Each test starts by passing the tutorial and owning the pistol
 * so that the play menu opens.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

/// <summary>
/// Quick play, the custom game and the room browser.
/// </summary>
public class MatchmakingTests : GameTest
{
	void ToPlayMenu()
	{
		// The play menu stays shut until the tutorial is done and a weapon is owned.
		SkipTutorial();
		Run("Armory.UnlockWeapon", "MenuUIController.ChangeScreen playMenu", "wait 0.5");
	}

	[Fact]
	public void QuickPlayMakesARoomAndLoadsTheLobby()
	{
		Assert.True(PhotonNetwork.insideLobby);
		ToPlayMenu();
		Run("click QuickPlayButton", "wait 1");
		Assert.Equal(1, Host.loadedScene);
		Assert.True(PhotonNetwork.isMasterClient);
		// With no rooms, quick play creates one for four players in the "in lobby" state, with
		// this client as master.
		Assert.Equal(4, PhotonNetwork.room.maxPlayers);
		Assert.Equal("in lobby", PhotonNetwork.room.customProperties["state"]);
	}

	[Fact]
	public void QuickPlayJoinsARoomInGameOnItsMapAndCountsTheServer()
	{
		ToPlayMenu();
		PhotonServer.AddRoom("Alpha", 4, new Hashtable() { { "state", "in game" }, { "round", 3 }, { "map", 2 }, { "visible", true } }, 2);
		Run("wait 3");
		// The two players in Alpha plus this client make 3 online, and Alpha is 1 server.
		Assert.Equal("Welcome, ROBOTSPLAYER!      ( 3 ) Players Online      ( 1 ) Active Servers", TextOf("Welcome"));
		Run("click QuickPlayButton", "wait 1");
		// An in game room on map 2 loads scene 3 directly.
		Assert.Equal(3, Host.loadedScene);
		Assert.Equal("Alpha", PhotonNetwork.room.name);
		Assert.False(PhotonNetwork.isMasterClient);
	}

	[Fact]
	public void TypedRoomNameJoinsItOrSaysItDoesNotExist()
	{
		ToPlayMenu();
		Run("type JoinInput Nowhere", "wait 0.2");
		Assert.Equal("Game does not exist.", TextOf("Message"));
		// An unknown name shows a notice and stays on the menu.
		Assert.Equal(0, Host.loadedScene);

		PhotonServer.AddRoom("Beta", 4, new Hashtable() { { "state", "in lobby" }, { "round", 0 }, { "visible", true } }, 1);
		Run("wait 3", "type JoinInput Beta", "wait 1");
		Assert.Equal(1, Host.loadedScene);
		Assert.Equal("2/4 Players", TextOf("PlayerCount"));
		// Beta's existing player fills the first lobby row.
		Assert.Equal("Player 1", TextOf("Name"));
	}

	[Fact]
	public void CustomGameWrapsPlayersTogglesVisibilityAndConnectsFirst()
	{
		ToPlayMenu();
		Run("click CustomButton", "wait 0.5");
		Assert.Equal("4", TextOf("PlayersAmount"));
		Assert.Equal("Public", TextOf("Visibility"));
		// More players wraps from 4 to 2; fewer then goes 2 to 4 to 3.
		Run("click MorePlayersButton");
		Assert.Equal("2", TextOf("PlayersAmount"));
		Run("click FewerPlayersButton", "click FewerPlayersButton");
		Assert.Equal("3", TextOf("PlayersAmount"));
		Run("click VisibilityButton");
		Assert.Equal("Private", TextOf("Visibility"));
		Assert.StartsWith("The server will not be visible", TextOf("VisibilityDesc"));

		// The client disconnects before Create, and the room is still made, so creating connects
		// first.
		Run("type CustomNameInput Friends", "PhotonNetwork.Disconnect", "wait 0.5", "click CreateButton", "wait 1");
		Assert.Equal(1, Host.loadedScene);
		Assert.Equal("Friends", PhotonNetwork.room.name);
		Assert.Equal(3, PhotonNetwork.room.maxPlayers);
		Assert.False(PhotonNetwork.room.visible);
	}

	[Fact]
	public void CustomGameWithoutANameIsNamedAfterTheTime()
	{
		ToPlayMenu();
		Run("click CustomButton", "wait 0.5", "click CreateButton", "wait 1");
		// An empty name gives four dot separated numbers, and the room is public.
		Assert.Matches(@"^\d+\.\d+\.\d+\.\d+$", PhotonNetwork.room.name);
		Assert.True(PhotonNetwork.room.visible);
	}

	[Fact]
	public void RoomBrowserListsRoomsWithAFreeSlotAndARowJoinsItsRoom()
	{
		ToPlayMenu();
		Run("click BrowserButton", "wait 0.5");
		Assert.True(Shown("LookingText"));

		PhotonServer.AddRoom("Full", 2, new Hashtable() { { "state", "in lobby" }, { "round", 0 } }, 2);
		PhotonServer.AddRoom("Alpha", 4, new Hashtable() { { "state", "in game" }, { "round", 3 }, { "map", 1 } }, 2);
		Run("wait 5");
		Assert.False(Shown("LookingText"));
		Assert.Equal("Alpha", TextOf("RoomName"));
		Assert.Equal("2/4", TextOf("Players"));
		Assert.Equal("in game - round 3", TextOf("State"));
		// The full 2 of 2 room is left out, so Alpha is the only row, at y 0.
		Assert.Equal(0f, GameObject.Find("RoomButton(Clone)").transform.localPosition.y);

		Run("click RoomButton(Clone)", "wait 1");
		Assert.Equal(2, Host.loadedScene);
		Assert.Equal("Alpha", PhotonNetwork.room.name);
	}
}
