// Stand-in for the Photon game server and PUN client, in process: reads answer at once, each action's callback comes on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// PUN classic's client. Reads answer from the in-process server at once; an action's answer is
/// queued and broadcast to the scene's MonoBehaviours (OnConnectedToMaster, OnJoinedRoom...) at the
/// start of a later frame, as Photon's answers arrive.
/// </summary>
public static class PhotonNetwork
{
	/// <summary>
	/// Where the client is; Busy while an action waits for its answer.
	/// </summary>
	internal enum State
	{
		Disconnected,
		Busy,
		Master,
		Lobby,
		Joined
	}

	internal static State state;

	public static PhotonPlayer player { get; internal set; } = new PhotonPlayer(true, "");
	public static Room room { get; internal set; }

	public static string playerName
	{
		get => player.name;
		set => player.name = value;
	}

	public static bool connectedAndReady => state >= State.Master;
	public static bool insideLobby => state == State.Lobby;
	public static bool inRoom => room != null;
	public static bool isMasterClient => player.isMasterClient;
	public static PhotonPlayer[] playerList => room != null ? room.players.ToArray() : new PhotonPlayer[0];
	public static int countOfRooms => PhotonServer.rooms.Count;
	public static int countOfPlayers => (state == State.Disconnected ? 0 : 1) + PhotonServer.rooms.Sum(r => r.players.Count(p => !p.isLocal));

	public static int GetPing() => System.Random.Shared.Next(30, 61);

	/// <summary>
	/// The visible rooms, as the lobby lists them (empty outside the lobby).
	/// </summary>
	public static RoomInfo[] GetRoomList()
	{
		return insideLobby ? PhotonServer.rooms.Where(r => r.visible).Select(r => r.Listing()).ToArray() : new RoomInfo[0];
	}

	static bool Allowed(string action, params State[] states)
	{
		if (states.Contains(state))
		{
			return true;
		}
		Debug.LogWarning("PhotonNetwork." + action + " refused: the client is " + state + ".");
		return false;
	}

	static void ToMaster()
	{
		state = State.Master;
		Host.Broadcast("OnConnectedToMaster");
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (!Allowed("ConnectUsingSettings", State.Disconnected))
		{
			return false;
		}
		state = State.Busy;
		PhotonServer.Later(ToMaster);
		return true;
	}

	public static bool JoinLobby()
	{
		if (!Allowed("JoinLobby", State.Master))
		{
			return false;
		}
		state = State.Busy;
		PhotonServer.Later(() =>
		{
			state = State.Lobby;
			Host.Broadcast("OnJoinedLobby");
		});
		return true;
	}

	/// <summary>
	/// Joins the room that find picks when the answer comes, or raises failure with Photon's
	/// { code, message } and goes back to where it was.
	/// </summary>
	static bool Join(string action, Func<Room> find, string failure, short code, string message)
	{
		if (!Allowed(action, State.Master, State.Lobby))
		{
			return false;
		}
		State back = state;
		state = State.Busy;
		PhotonServer.Later(() =>
		{
			Room found = find();
			if (found == null)
			{
				state = back;
				Host.Broadcast(failure, (object)new object[] { code, message });
				return;
			}
			found.players.Add(player);
			room = found;
			state = State.Joined;
			Host.Broadcast("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRandomRoom()
	{
		return Join("JoinRandomRoom", () => PhotonServer.rooms.FirstOrDefault(r => r.open && r.visible && r.hasSlot),
			"OnPhotonRandomJoinFailed", 32760, "No match found");
	}

	public static bool JoinRoom(string roomName)
	{
		return Join("JoinRoom", () => PhotonServer.rooms.FirstOrDefault(r => r.name == roomName && r.open && r.hasSlot),
			"OnPhotonJoinRoomFailed", 32758, "Game does not exist, is closed or full");
	}

	/// <summary>
	/// Makes the room on the server and joins it as its master client.
	/// </summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		RoomOptions o = roomOptions ?? new RoomOptions();
		return Join("CreateRoom", () =>
		{
			if (PhotonServer.rooms.Any(r => r.name == roomName))
			{
				return null;
			}
			Room made = new Room(roomName, o.MaxPlayers, o.CustomRoomProperties, o.CustomRoomPropertiesForLobby) { open = o.IsOpen, visible = o.IsVisible };
			PhotonServer.rooms.Add(made);
			return made;
		}, "OnPhotonCreateRoomFailed", 32766, "A game with this name exists");
	}

	/// <summary>
	/// Leaves the room at once; OnConnectedToMaster comes two frames later, once back on the master
	/// server (outside the lobby).
	/// </summary>
	public static bool LeaveRoom()
	{
		if (!Allowed("LeaveRoom", State.Joined))
		{
			return false;
		}
		PhotonServer.LeaveLocal();
		state = State.Busy;
		PhotonServer.Later(() => PhotonServer.Later(ToMaster));
		return true;
	}

	/// <summary>
	/// Disconnects at once, dropping answers not yet delivered.
	/// </summary>
	public static void Disconnect()
	{
		if (state == State.Disconnected)
		{
			return;
		}
		PhotonServer.LeaveLocal();
		state = State.Disconnected;
		PhotonServer.DropAnswers();
	}

	public static void LoadLevel(int levelNumber)
	{
		SceneManager.LoadScene(levelNumber);
	}

	/// <summary>
	/// The master client places a copy of the prefab registered in Resources under that name.
	/// </summary>
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null || !isMasterClient)
		{
			Debug.LogError("PhotonNetwork.InstantiateSceneObject(" + prefabName + "): " + (prefab == null ? "no such prefab." : "only the master client may."));
			return null;
		}
		return (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
	}
}

/// <summary>
/// The in-process game server: its rooms, the queue of answers on their way, and its own calls
/// for the host and tests to play the other clients.
/// </summary>
public static class PhotonServer
{
	internal static readonly List<Room> rooms = new List<Room>();
	static List<Action> answers = new List<Action>();
	static int epoch;

	/// <summary>
	/// Queues an answer for the start of the next frame (one queued while answers are delivered
	/// waits for the frame after).
	/// </summary>
	internal static void Later(Action answer)
	{
		int sent = epoch;
		answers.Add(() =>
		{
			if (sent == epoch)
			{
				answer();
			}
		});
		Host.onBeforeFrame -= Deliver;
		Host.onBeforeFrame += Deliver;
	}

	static void Deliver()
	{
		List<Action> due = answers;
		answers = new List<Action>();
		foreach (Action answer in due)
		{
			answer();
		}
	}

	internal static void DropAnswers()
	{
		epoch++;
	}

	/// <summary>
	/// Takes the local player out of its room; an emptied room is closed down.
	/// </summary>
	internal static void LeaveLocal()
	{
		Room r = PhotonNetwork.room;
		if (r == null)
		{
			return;
		}
		r.players.Remove(PhotonNetwork.player);
		if (r.players.Count == 0)
		{
			rooms.Remove(r);
		}
		PhotonNetwork.room = null;
	}

	/// <summary>
	/// A room held by other clients (named "Player 1".. in join order, the first its master), with
	/// its properties as given, all listed in the lobby.
	/// </summary>
	public static Room AddRoom(string name, int maxPlayers, Hashtable props, int otherPlayers)
	{
		if (rooms.Any(r => r.name == name))
		{
			throw new ArgumentException("A room named " + name + " exists.");
		}
		Room made = new Room(name, maxPlayers, props, props?.Keys.Select(k => k.ToString()).ToArray());
		for (int i = 1; i <= otherPlayers; i++)
		{
			made.players.Add(new PhotonPlayer(false, "Player " + i));
		}
		rooms.Add(made);
		return made;
	}

	/// <summary>
	/// Another client joins the local client's room; OnPhotonPlayerConnected(player) comes later.
	/// </summary>
	public static PhotonPlayer AddPlayer(string name)
	{
		Room r = PhotonNetwork.room;
		if (r == null || !r.hasSlot)
		{
			throw new InvalidOperationException("The local client is not in a room with a free slot.");
		}
		PhotonPlayer p = new PhotonPlayer(false, name);
		r.players.Add(p);
		Later(() => Host.Broadcast("OnPhotonPlayerConnected", p));
		return p;
	}

	/// <summary>
	/// Another client changes its properties; OnPhotonPlayerPropertiesChanged comes later.
	/// </summary>
	public static void SetPlayerProperties(PhotonPlayer p, Hashtable props)
	{
		p.SetCustomProperties(props);
	}

	/// <summary>
	/// Another client leaves its room; in the local client's room OnPhotonPlayerDisconnected(player)
	/// comes later, then OnMasterClientSwitched(newMaster) when it was the master.
	/// </summary>
	public static void RemovePlayer(PhotonPlayer p)
	{
		Room r = rooms.Find(x => x.players.Contains(p));
		if (r == null || p.isLocal)
		{
			throw new ArgumentException(p + " is no other client's player in a room.");
		}
		bool wasMaster = r.master == p;
		r.players.Remove(p);
		PhotonPlayer master = r.master;
		if (master == null)
		{
			rooms.Remove(r);
		}
		if (r == PhotonNetwork.room)
		{
			Later(() =>
			{
				Host.Broadcast("OnPhotonPlayerDisconnected", p);
				if (wasMaster)
				{
					Host.Broadcast("OnMasterClientSwitched", master);
				}
			});
		}
	}

	/// <summary>
	/// Empties the server, disconnects with a fresh local player and drops queued answers; for tests.
	/// </summary>
	public static void Reset()
	{
		rooms.Clear();
		answers.Clear();
		epoch++;
		PhotonNetwork.state = PhotonNetwork.State.Disconnected;
		PhotonNetwork.room = null;
		PhotonNetwork.player = new PhotonPlayer(true, "");
	}
}
