using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the map's Controller: the room's players and their published scores, as parallel lists in
/// PhotonNetwork.playerList order. A score not yet published reads 0.
/// </summary>
public class ScoresManager : MonoBehaviour
{
	public List<PhotonPlayer> GetPlayers()
	{
		return new List<PhotonPlayer>(PhotonNetwork.playerList);
	}

	public List<int> GetPoints()
	{
		return GetProperty("points");
	}

	public List<int> GetKills()
	{
		return GetProperty("kills");
	}

	public List<int> GetRevives()
	{
		return GetProperty("revives");
	}

	protected List<int> GetProperty(string key)
	{
		List<int> values = new List<int>();
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			object value;
			values.Add(player.customProperties.TryGetValue(key, out value) ? (int)value : 0);
		}
		return values;
	}
}
