// Stand-in for PUN classic's room and player types and Photon's Hashtable, held by the in-process server.
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	/// <summary>
	/// Photon's property table: a dictionary whose indexer reads null for a missing key.
	/// </summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get => TryGetValue(key, out object v) ? v : null;
			set => base[key] = value;
		}

		/// <summary>
		/// Copies the entries into this table; a null value removes its key, as Photon does.
		/// </summary>
		internal void Merge(Hashtable changes)
		{
			foreach (KeyValuePair<object, object> pair in changes)
			{
				if (pair.Value == null)
				{
					Remove(pair.Key);
				}
				else
				{
					base[pair.Key] = pair.Value;
				}
			}
		}
	}
}

/// <summary>
/// A room as the lobby lists it: name, player count, size and the properties listed for the lobby.
/// </summary>
public class RoomInfo
{
	public string name { get; internal set; }
	public virtual int playerCount { get; internal set; }
	public int maxPlayers { get; internal set; }
	public ExitGames.Client.Photon.Hashtable customProperties { get; } = new ExitGames.Client.Photon.Hashtable();
}

/// <summary>
/// A room on the server: its players in join order (the first is the master client), open and
/// visible flags, and all its properties.
/// </summary>
public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal string[] listedProperties;
	public bool open = true;
	public bool visible = true;

	internal Room(string name, int maxPlayers, ExitGames.Client.Photon.Hashtable props, string[] listedProperties)
	{
		this.name = name;
		this.maxPlayers = maxPlayers;
		this.listedProperties = listedProperties;
		if (props != null)
		{
			customProperties.Merge(props);
		}
	}

	public override int playerCount => players.Count;

	internal PhotonPlayer master => players.Count > 0 ? players[0] : null;

	internal bool hasSlot => maxPlayers == 0 || players.Count < maxPlayers;

	/// <summary>
	/// Merges the properties at once; the room's clients hear of it on a later frame.
	/// </summary>
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
	{
		customProperties.Merge(propertiesToSet);
		if (PhotonNetwork.room == this)
		{
			PhotonServer.Later(() => Host.Broadcast("OnPhotonCustomRoomPropertiesChanged", propertiesToSet));
		}
	}

	/// <summary>
	/// What GetRoomList shows of this room: only the properties listed for the lobby.
	/// </summary>
	internal RoomInfo Listing()
	{
		RoomInfo info = new RoomInfo() { name = name, playerCount = playerCount, maxPlayers = maxPlayers };
		foreach (string key in listedProperties ?? new string[0])
		{
			if (customProperties.ContainsKey(key))
			{
				info.customProperties[key] = customProperties[key];
			}
		}
		return info;
	}
}

/// <summary>
/// The settings a new room is made with.
/// </summary>
public class RoomOptions
{
	public bool IsVisible = true;
	public bool IsOpen = true;
	public byte MaxPlayers;
	public bool PublishUserId;
	public ExitGames.Client.Photon.Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby;
}

/// <summary>
/// A named lobby; null means the default one, the only one here.
/// </summary>
public class TypedLobby
{
	public string Name;
}

/// <summary>
/// A client in a room: the local one or another client's, with its name and properties.
/// </summary>
public class PhotonPlayer
{
	static int lastId;
	public readonly int ID = ++lastId;
	public readonly bool isLocal;
	public string name;
	public readonly ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

	internal PhotonPlayer(bool isLocal, string name)
	{
		this.isLocal = isLocal;
		this.name = name;
	}

	public bool isMasterClient => PhotonNetwork.room != null && PhotonNetwork.room.master == this;

	/// <summary>
	/// Merges the properties at once; when this player is in the local client's room, its clients
	/// hear of it on a later frame (OnPhotonPlayerPropertiesChanged with { player, changes }).
	/// </summary>
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
	{
		customProperties.Merge(propertiesToSet);
		if (PhotonNetwork.room != null && PhotonNetwork.room.players.Contains(this))
		{
			PhotonServer.Later(() => Host.Broadcast("OnPhotonPlayerPropertiesChanged", (object)new object[] { this, propertiesToSet }));
		}
	}

	public override string ToString() => "#" + ID + " '" + name + "'";
}

/// <summary>
/// Why a connection failed or ended.
/// </summary>
public enum DisconnectCause
{
	DisconnectByClientTimeout,
	DisconnectByServerTimeout,
	ExceptionOnConnect,
	Exception
}
