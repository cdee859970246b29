/*
 * Collects the settings for a new Photon room (name, player cap, and public or private) and
 * creates the room. StartGame creates it at once when already in the lobby. Otherwise it connects
 * and sets wantsToJoin, and the OnJoinedLobby callback then creates the room. The name follows the
 * input field as it is typed.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class CreateCustom : Photon.MonoBehaviour
{
	public InputField nameInput;

	public Text playersAmountText;
	public Text isVisibleText;
	public Text visibilityDesc;

	string roomName;

	int playersAmount;
	bool _isVisible;

	bool wantsToJoin;

	string publicDesc = "This server will be visible in the server browser.\nRandom players will be able to join.\nPlayers can join if they know the server name.";
	string privateDesc = "The server will not be visible in the server browser.\nRandom players will not be able to join.\nPlayers can join if they know the server name.";

	int playersAmountDefault = 4;
	int playersAmountMin = 2;
	int playersAmountMax = 4;

	bool isVisibleDefault = true;

	void Start()
	{
		nameInput.onValueChanged.AddListener(ChangeName);
		nameInput.onEndEdit.AddListener(ChangeName);
		
		ResetAll();
	}

	void ResetAll()
	{		
		ChangePlayersAmount(0);
		ChangeVisibility(0);

		ChangeName(null);
	}

	public void ChangePlayersAmount(int i)
	{
		// 0 resets to the default. Any other value steps the count and wraps: with min 2 and max
		// 4, 4+1 becomes 2 and 2-1 becomes 4.
		if (i == 0)
		{		
			playersAmount = playersAmountDefault;
			UpdateUI();

			return;
		}

		playersAmount += i;

		if (playersAmount < playersAmountMin)
			playersAmount = playersAmountMax;
		else if (playersAmount > playersAmountMax)
			playersAmount = playersAmountMin;

		UpdateUI();
	}

	public void ChangeVisibility(int i)
	{
		if (i == 0)
		{
			_isVisible = isVisibleDefault;
			UpdateUI();

			return;
		}

		// Any nonzero argument toggles visibility, whatever its sign.
		_isVisible = !_isVisible;
		UpdateUI();
	}

	public void ChangeName(string name)
	{
		roomName = name;
	}

	void UpdateUI()
	{
		playersAmountText.text = playersAmount.ToString();

		if (_isVisible)
		{
			isVisibleText.text = "Public";
			visibilityDesc.text = publicDesc;
		}
		else
		{
			isVisibleText.text = "Private";
			visibilityDesc.text = privateDesc;
		}
	}

	public void StartGame()
	{
		if (PhotonNetwork.insideLobby)
		{
			CreateRoom();
		}
		else
		{
			PhotonNetwork.ConnectUsingSettings(Application.version);
			// OnJoinedLobby creates the room only when this flag is set, and clears it afterwards.
			wantsToJoin = true;
		}
	}

	public void OnJoinedLobby()
	{
		if (wantsToJoin)
		{
			CreateRoom();
			wantsToJoin = false;
		}
	}

	public void CreateRoom()
	{
		Hashtable customProp = new Hashtable() { 
			{"state","inlobby"}, 
			{"round",0}, 
			{"visible",_isVisible} };
		// Only state and round are listed for the lobby, so room listings see those two, while
		// visible stays a property of the room alone.
		string[] lobbyProp = new string[] { "state", "round" };

		RoomOptions roomOptions = new RoomOptions() 
		{ 
			IsVisible = _isVisible,
			MaxPlayers = (byte)playersAmount, 			
			PublishUserId = true,
			CustomRoomProperties = customProp,
			CustomRoomPropertiesForLobby = lobbyProp
		};
		
		// An empty name is replaced by the local time without zero padding, so 14:05:09.042 gives
		// 14.5.9.42.
		if (roomName == null || roomName == String.Empty)
		{
			var dateTimeStamp = System.DateTime.Now;
			var hour = dateTimeStamp.Hour.ToString();
			var minute = dateTimeStamp.Minute.ToString();
			var second = dateTimeStamp.Second.ToString();
			var millisecond = dateTimeStamp.Millisecond.ToString();
			roomName = hour + "." + minute + "." + second + "." + millisecond;
		}
		
		PhotonNetwork.CreateRoom(roomName, roomOptions, null);
	}
}
