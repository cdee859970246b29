using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The local player's points, kills and revives in this match, on an object tagged "PlayerScore".
/// Every change is published as the player's "points", "kills" and "revives" properties, which
/// ScoresManager reads for the scoreboard.
/// </summary>
public class PlayerScore : MonoBehaviour
{
	protected int points;
	protected int kills;
	protected int revives;

	public int Points
	{
		get { return points; }
	}

	public int Kills
	{
		get { return kills; }
	}

	public int Revives
	{
		get { return revives; }
	}

	void Start()
	{
		// Clears the scores an earlier match left on the player.
		Publish();
	}

	public void ChangePoints(int amount)
	{
		points += amount;
		Publish();
	}

	public void ChangeKills(int amount)
	{
		kills += amount;
		Publish();
	}

	public void ChangeRevives(int amount)
	{
		revives += amount;
		Publish();
	}

	protected void Publish()
	{
		PhotonNetwork.player.SetCustomProperties(new Hashtable() { { "points", points }, { "kills", kills }, { "revives", revives } });
	}
}
