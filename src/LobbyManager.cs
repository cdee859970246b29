/*
 * Runs the pre-match room. Each client publishes its rank, ready flag, map vote and ping as Photon
 * player properties, and property changes, joins, leaves and profile saves redraw the player slots
 * and vote counts. The master client owns the room properties: it runs a countdown that publishes
 * the seconds left, then starts the match by RPC once no player holds a true cs flag. It can also
 * start earlier through TryStartGame, when every player with a ready flag is ready. StartGame, run
 * on every client, resets the room properties on the master and loads the scene picked by
 * DecideMap's vote count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class LobbyManager : Photon.MonoBehaviour 
{
	public Text roomNameText;
	public Text playerCountText;
	public Text timeUntilStartText;
	public Text[] playerRanks;
	public Image[] playerRanksIcons;
	public Text[] playerNames;
	public Image[] readyIcon;
	public Text[] playerPings;
	public Text testLabVotesText;
	public Text yfelCorpVotesText;
	public Color readyColor;
	public Color notReadyColor;

	protected float timeUntilStart;

	/// <summary>
	/// Seconds the countdown runs once enough players are present; it is also the first time shown
	/// in the text.
	/// </summary>
	protected float lobbyWaitTime = 60f;

	/// <summary>
	/// Below this player count the countdown stalls and TryStartGame refuses to start.
	/// </summary>
	protected int minPlayersToStart = 1;

	// ping
	protected float pingSyncTime = 2f;


	private void OnEnable ()
	{
		ProfileController.onSaveProfile += UpdatePlayers;

		// Runs on each enable, before Start, so a returning player begins unready with no map vote
		// (0).
		ResetPlayerProperties();
	}

	private void OnDisable ()
	{
		ProfileController.onSaveProfile -= UpdatePlayers;
	}

	/// <summary>
	/// gets the info, and if host, create room properties and sets the time
	/// </summary>
	private void Start ()
	{
		if (PhotonNetwork.inRoom) 
		{
			// set the rank
			RankInfo info = LevelController.current.GetRankInfo();

			Hashtable rankProps = new Hashtable()
			{
				{ "rank", info.level }
			};
			// Rank goes into player properties so that other clients can show it in their rank
			// slots.
			PhotonNetwork.player.SetCustomProperties(rankProps);

			// kick the player if their rank is to high
			if (info.level > List.level_max) 
			{
				PhotonNetwork.Disconnect();
				SceneManager.LoadScene(0);
			}

			roomNameText.text = PhotonNetwork.room.name;
			timeUntilStartText.text = "Time until start: " + lobbyWaitTime.ToString();

			ResetRoomProperties();
		}

		// if master client in the room
		if (PhotonNetwork.isMasterClient) 
		{
			// set the game state to in lobby
			Hashtable propertiesToSet = new Hashtable()
			{
				{ "state", "in lobby" }
			};
			PhotonNetwork.room.SetCustomProperties(propertiesToSet);

			// get the visible bool
			bool visible = (bool)PhotonNetwork.room.customProperties["visible"];

			// if the room should be open and visible, set it to such
			if (visible) 
			{
				// Only a true visible room property reopens and relists the room; false leaves
				// both flags as they are.
				PhotonNetwork.room.open = true;
				PhotonNetwork.room.visible = true;
			}

			// Only the master runs the countdown; OnMasterClientSwitched starts one on a newly
			// promoted master.
			StartCoroutine(Countdown());
		}

		// Publishes ready false. If the client is not in a room or not connected, PlayerReady
		// first leaves and loads scene 0.
		PlayerReady(false);

		StartCoroutine(Ping());

		UpdatePlayers();

		ResetRoomProperties();
	}

	private void ResetPlayerProperties ()
	{
		Hashtable propertiesToSet = new Hashtable()
		{
			{ "ready", false },
			{ "map", 0 }
		};
		PhotonNetwork.player.SetCustomProperties(propertiesToSet);
	}

	private void ResetRoomProperties ()
	{
		// Only the master writes these, clearing the ten door flags, the round counter and the
		// gameover flag shared by the match.
		if (PhotonNetwork.isMasterClient)
		{
			Hashtable propertiesToSet = new Hashtable()
			{
				{ "OBSTACLE_DOOR_01", false },
				{ "OBSTACLE_DOOR_02", false },
				{ "OBSTACLE_DOOR_03", false },
				{ "OBSTACLE_DOOR_04", false },
				{ "OBSTACLE_DOOR_05", false },
				{ "OBSTACLE_DOOR_06", false },
				{ "OBSTACLE_DOOR_07", false },
				{ "OBSTACLE_DOOR_08", false },
				{ "OBSTACLE_DOOR_09", false },
				{ "OBSTACLE_DOOR_10", false },
				{ "round", 0 },
				{ "gameover", false }
			};
			PhotonNetwork.room.SetCustomProperties(propertiesToSet);
		}
	}

	// select map call
	public void SelectMap (int map)
	{
		if (!PhotonNetwork.inRoom) 
		{
			return;
		}

		Hashtable propertiesToSet = new Hashtable()
		{
			{ "map", map }
		};
		PhotonNetwork.player.SetCustomProperties(propertiesToSet);
	}

	// ping 
	private IEnumerator Ping ()
	{
		while (true) 
		{
			// Each ping publish changes a player property, so the other clients' slot redraws can
			// show a current value.
			SyncPing();

			yield return new WaitForSeconds(pingSyncTime);
		}
	}

	private void SyncPing ()
	{
		Hashtable pingProps = new Hashtable()
		{
			{ "ping", PhotonNetwork.GetPing() }
		};
		PhotonNetwork.player.SetCustomProperties(pingProps);
	}

	// lobby countdown
	private IEnumerator Countdown ()
	{
		// wait amount
		int i = 0;
		// i counts completed seconds. With lobbyWaitTime 60, the published timeleft goes 60, 59,
		// ... 1, and i only advances while this client is master and at least minPlayersToStart
		// players are in the room.
		while (i < lobbyWaitTime) 
		{
			// if host
			if (PhotonNetwork.isMasterClient) 
			{
				if (PhotonNetwork.room.playerCount >= minPlayersToStart)
				{
					// update time text
					timeUntilStart = (lobbyWaitTime - i);

					Hashtable propertiesToSet = new Hashtable() {
						{ "timeleft", timeUntilStart }
					};
					PhotonNetwork.room.SetCustomProperties(propertiesToSet);

					yield return new WaitForSeconds(1f);
					i ++;
				} 
				else 
				{
					yield return null;
				}
			}

			yield return null;
		}

		// After the countdown, the master checks once per second. As soon as no player has a true
		// cs flag, it asks all clients to run StartGame with the voted map.
		while (true) 
		{
			// if host
			if (PhotonNetwork.isMasterClient) 
			{
				// check if any player is speculating
				bool someoneIsSpeculating = false;
				foreach (PhotonPlayer player in PhotonNetwork.playerList) 
				{
					object speculating;
					// Players that never set cs count as not speculating.
					if (player.customProperties.TryGetValue("cs", out speculating)) 
					{
						if ((bool)speculating) 
						{
							someoneIsSpeculating = true;
						}
					}
				}

				// if no one is currently speculating, start the match
				if (!someoneIsSpeculating) 
				{
					if (PhotonNetwork.isMasterClient) 
					{
						photonView.RPC("StartGame", PhotonTargets.All, DecideMap());
					}
					yield return null;
				}

				yield return new WaitForSeconds(1f);
			}
			else
			{
				yield return null;
			}
		}
	}

	// coins speculating
	public void CoinsSpeculant (bool b)
	{
		Hashtable propertiesToSet = new Hashtable() 
		{
			{ "cs", b }
		};
		PhotonNetwork.player.SetCustomProperties(propertiesToSet);
	}

	// when the master client switches
	public void OnMasterClientSwitched ()
	{
		// A newly promoted master starts a fresh countdown, so the published time restarts at
		// lobbyWaitTime.
		if (PhotonNetwork.isMasterClient)
		{
			StartCoroutine(Countdown());
		}
	}

	// room propeties changed
	void OnPhotonCustomRoomPropertiesChanged (ExitGames.Client.Photon.Hashtable propertiesThatChanged)
	{
		// looks for the time property of the room, and updates the time text accordingly
		object timeLeft;
		if (propertiesThatChanged.TryGetValue("timeleft", out timeLeft)) 
		{
			// Every client, the master included, shows the time from the room property rather than
			// from a local timer.
			timeUntilStartText.text = "Time until start: " + timeLeft.ToString();
		}
	}

	// start game
	[PunRPC]
	private void StartGame (int map)
	{
		// Vote 1 loads scene 2 and vote 2 loads scene 3; any other value also loads scene 2.
		int mapId = 2;

		if (map == 1) 
		{
			mapId = 2;
		}
		else if (map == 2)
		{
			mapId = 3;
		}

		// Room state is cleared before the level loads; only the master's call has any effect.
		ResetRoomProperties();

		PhotonNetwork.LoadLevel(mapId);
	}

	private void TryStartGame ()
	{
		// return if we don't have enough players
		if (PhotonNetwork.room.playerCount < minPlayersToStart) 
		{
			return;
		}

		// return if anyone isn't ready
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			object ready;
			// Players without a ready property do not block the start, but any player whose ready
			// flag is false does.
			if (player.customProperties.TryGetValue("ready", out ready))
			{
				if (!(bool)ready)
				{
					return;
				}
			}
		}

		// otherwise, start the match
		photonView.RPC("StartGame", PhotonTargets.All, DecideMap());
	}


	// decide map called
	private int DecideMap ()
	{
		// Counts votes of 1 and 2 and ignores any other value. Integer Random.Range excludes its
		// upper bound, so a tie, including 0 to 0, picks 1 or 2. The result is also stored as the
		// room's map property before it is returned for the RPC.
		int map1count = 0;
		int map2count = 0;
		int map = 1;

		// check each players vote
		foreach (PhotonPlayer player in PhotonNetwork.playerList) 
		{
			object mapValue;
			if (player.customProperties.TryGetValue("map", out mapValue)) 
			{
				if ((int)mapValue == 1) 
				{
					map1count ++;
				} 
				else if ((int)mapValue == 2) 
				{
					map2count ++;
				}
			}
		}

		// tie, pick at random
		if (map1count == map2count) 
		{
			map = Random.Range(1, 3);
		}
		else if (map1count > map2count)
		{
			map = 1;
		} 
		else 
		{
			map = 2;
		}


		Hashtable propertiesToSet = new Hashtable()
		{
			{ "map", map }
		};
		PhotonNetwork.room.SetCustomProperties(propertiesToSet);

		return map;
	}


	// player ready
	public void PlayerReady (bool ready)
	{
		if (!PhotonNetwork.inRoom || !(PhotonNetwork.connectedAndReady))
		{
			PhotonNetwork.LeaveRoom();
			SceneManager.LoadScene(0);
		}

		Hashtable propertiesToSet = new Hashtable()
		{
			{ "ready", ready }
		};
		PhotonNetwork.player.SetCustomProperties(propertiesToSet);
	}


	// photon player properties changed
	void OnPhotonPlayerPropertiesChanged (object[] playerAndUpdatedProps) 
	{
		// Any player property change, including each ping update, redraws the slots. On the
		// master, it can also start the match once all players are ready.
		UpdatePlayers();

		// try to start the match
		if (PhotonNetwork.isMasterClient) 
		{
			TryStartGame();
		}
	}

	// player connected
	void OnPhotonPlayerConnected ()
	{
		UpdatePlayers();
	}

	// player disconnected
	void OnPhotonPlayerDisconnected ()
	{
		UpdatePlayers();
	}

	private void UpdatePlayers ()
	{
		// return if not in a room
		if (!PhotonNetwork.inRoom) 
		{
			return;
		}

		int playerCount = PhotonNetwork.room.playerCount;
		int maxPlayers = PhotonNetwork.room.maxPlayers;

		// player count text
		string playerCountStr = string.Empty;

		if (playerCount < minPlayersToStart) 
		{
			playerCountStr = playerCount.ToString() + "/" + maxPlayers.ToString() + " Players - " + (minPlayersToStart - playerCount).ToString() + " more needed";
		} 
		else 
		{
			playerCountStr = playerCount.ToString() + "/" + maxPlayers.ToString() + " Players";
		}

		playerCountText.text = playerCountStr;

		// The local Photon name is refreshed from the saved profile on each redraw, so a profile
		// save that triggers this also renames the player.
		PhotonNetwork.playerName = UPlayerPrefs.GetString(ProfileList.name_key);

		// ranks and names
		for (int i = 0; i < playerNames.Length; i ++) 
		{
			// Every slot is blanked first, so slots beyond the current player count stay empty.
			playerNames[i].text = string.Empty;

			readyIcon[i].enabled = false;

			playerPings[i].enabled = false;

			playerRanks[i].enabled = false;
			playerRanksIcons[i].enabled = false;
		}


		// playerIndex follows playerList order and indexes every slot array, so those arrays need
		// at least as many entries as there are players in the room.
		int playerIndex = 0;
		int map1Count = 0;
		int map2Count = 0;
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			// ready
			object readyValue;
			if (player.customProperties.TryGetValue("ready", out readyValue)) 
			{
				readyIcon[playerIndex].enabled = true;

				if ((bool)readyValue)
				{
					readyIcon[playerIndex].color = readyColor;
				}
				else
				{
					readyIcon[playerIndex].color = notReadyColor;
				}
			}

			// name
			string name = player.name;
			playerNames[playerIndex].text = name;

			// ping
			object pingValue;
			if (player.customProperties.TryGetValue("ping", out pingValue))
			{
				playerPings[playerIndex].enabled = true;

				playerPings[playerIndex].text = pingValue.ToString() + "ms";
			}

			// rank
			object rankValue;
			if (player.customProperties.TryGetValue("rank", out rankValue)) 
			{
				playerRanks[playerIndex].enabled = true;

				playerRanks[playerIndex].text = rankValue.ToString();

				playerRanksIcons[playerIndex].enabled = true;
				int val = (int)rankValue;
				Sprite icon = LevelController.current.GetRankIcon(val);
				playerRanksIcons[playerIndex].sprite = icon;
			}

			// map vote
			object mapValue;
			// Same tally as DecideMap, shown here as live vote counts for the two maps.
			if (player.customProperties.TryGetValue("map", out mapValue))
			{
				if ((int)mapValue == 1) 
				{
					map1Count ++;
				}
				else if ((int)mapValue == 2) 
				{
					map2Count ++;
				}
			}

			playerIndex ++;
		}

		// update map votes
		testLabVotesText.text = map1Count.ToString();
		yfelCorpVotesText.text = map2Count.ToString();
	}


	public void OnApplicationPause (bool pause) 
	{
		// Pausing for an ad keeps the connection; any other pause disconnects and returns to scene
		// 0.
		if (AdsManager.watchingAd) 
		{
			return;
		}

		if (pause) 
		{
			PhotonNetwork.Disconnect();
			SceneManager.LoadScene(0);
		}
	}
}
