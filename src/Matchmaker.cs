using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Matchmaker : Photon.MonoBehaviour 
{
	public InputField nameInput;

	// game info
	public Text gameInfoText;

	// app version
	protected string version;

	// for connecting and joining
	protected bool wantsToJoin = false;

	// wait til update
	protected float gameInfoUpdateInterval = 3f;

	// time stamping
	private float timeStamp = 0;


	/// <summary>
	/// set the room name, create the room options, connect to photon
	/// </summary>
	private void Start ()
	{
		// Finishing an edit in the name field tries to join the room with that exact name. Empty
		// text is ignored.
		nameInput.onEndEdit.AddListener(JoinSpecific);

		// application version
		version = Application.version;

		if(!(PhotonNetwork.connectedAndReady))
		{
			ConnectUsingSettings();
		}
	}

	private void ConnectUsingSettings ()
	{
		// The app version is the Photon game version, so only builds with the same version are
		// matched together.
		PhotonNetwork.ConnectUsingSettings(version);
	}

	// called when connected master
	public virtual void OnConnectedToMaster() 
	{
		Debug.Log("Photon: Connected to master server, joining lobby.");

		// set photon name to players name saved in settings
		PhotonNetwork.player.name = UPlayerPrefs.GetString(ProfileList.name_key);

		// join a lobby
		PhotonNetwork.JoinLobby();
	}

	/// <summary>
	/// called when callen join lobby is completed
	/// </summary>
	public void OnJoinedLobby ()
	{
		// wantsToJoin carries a button press across a fresh connection: OnConnectedToMaster joins
		// the lobby, and this callback then joins a random room.
		if (wantsToJoin)
		{
			JoinRandomRoom();

			wantsToJoin = false;
		}
	}

	/// <summary>
	/// called by button press
	/// joins a room at random, will create a new one if none exist
	/// </summary>
	public void JoinRandomRoom ()
	{
		if (PhotonNetwork.insideLobby)
		{
			Debug.Log("Photon: Joined lobby, joining random room.");

			// join a random room
			PhotonNetwork.JoinRandomRoom();
		} 
		else 
		{
			wantsToJoin = true;

			ConnectUsingSettings();
		}
	}

	// failed to join random room, create a new one
	public virtual void OnPhotonRandomJoinFailed() 
	{
		Debug.Log("Photon: Failed to join random room, creating a new one.");

		CreateAndJoinStandardRoom();
	}

	protected void CreateAndJoinStandardRoom () 
	{
		// create a unique room name; hour, minute, second, millisecond
		System.DateTime date = System.DateTime.Now;
		string rname = date.Hour + "." + date.Minute + "." + date.Second + "." + date.Millisecond;

		// set the props
		Hashtable roomProps = new Hashtable();
		roomProps.Add("state", "in lobby");
		roomProps.Add("round", 0);
		// "visible" is read by LobbyManager.Start to reopen the room when the master enters the
		// lobby.
		roomProps.Add("visible", true);

		// Only "state" and "round" are listed in the lobby, so they can be read before joining.
		// MaxPlayers 4 must not exceed the lobby's slot arrays.
		string[] props = new string[] {"state", "round"};

		// room options
		RoomOptions options = new RoomOptions() 
		{
			MaxPlayers = 4,
			PublishUserId = true,
			CustomRoomProperties = roomProps,
			CustomRoomPropertiesForLobby = props
		};

		PhotonNetwork.CreateRoom(rname, options, null);
	}

	public void OnJoinedRoom ()
	{
		// Every successful join, including one that created the room, is routed by the room's
		// state.
		StartGame();
	}


	public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) 
	{
		Debug.LogWarning("Failed to connect to photon, reason: " + cause);
	}

	public void StartGame ()
	{
		// "in lobby" and unknown states load the lobby (scene 1). "in game" loads the voted map
		// with the same mapping as LobbyManager.StartGame.
		string state = PhotonNetwork.room.customProperties["state"].ToString();
		if (state == "in lobby") 
		{
			PhotonNetwork.LoadLevel(1);
		}
		else if (state == "in game")
		{
			int map = (int)PhotonNetwork.room.customProperties["map"];
			int mapId = 2;

			if (map == 1)
			{
				mapId = 2;
			} 
			else if (map == 2)
			{
				mapId = 3;
			}
			PhotonNetwork.LoadLevel(mapId);
		} 
		else 
		{
			PhotonNetwork.LoadLevel(1);
		}
	}

	/// <summary>
	/// called via input field
	/// join specific lobby
	/// </summary>
	public void JoinSpecific (string roomName)
	{
		if (roomName == string.Empty || roomName == null) 
		{
			return;
		}

		PhotonNetwork.JoinRoom(roomName);
	}

	public void OnPhotonJoinRoomFailed ()
	{
		// Uses the IAP popup as a general notice, so its duplicate suppression applies here too.
		IAPMessage.current.ShowIAPMessage("Game does not exist.");
		Debug.Log("Failed to join a specific room.");
	}

	private void Update () 
	{
		// number of players online, number of rooms
		if (Time.time > timeStamp) 
		{
			// Refreshes every 3 s instead of every frame. timeStamp starts at 0, so the first
			// Update fills the text immediately.
			timeStamp = Time.time + gameInfoUpdateInterval;

			int countOfPlayers = PhotonNetwork.countOfPlayers;
			int countOfRooms = PhotonNetwork.countOfRooms;

			// player name
			string playerName = UPlayerPrefs.GetString(ProfileList.name_key);

			// update the text
			gameInfoText.text = "Welcome, " + playerName + "!      ( " + countOfPlayers + " ) Players Online      ( " + countOfRooms + " ) Active Servers";
		}
	}
}
