using UnityEngine;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// On the map's Controller: the rounds. The master client starts each round through the room's
/// properties ("round", "state", "roundactive"), and every client follows them: it queues the
/// round's robots on the spawners (which spawn only on the master) and raises onRoundDataChanged.
/// A round ends once its robots are all spawned and none tagged "Robot" is left; after a pause the
/// master starts the next.
/// </summary>
public class RobotController : MonoBehaviour
{
	public delegate void RoundDataChanged(bool roundStarted);
	public static event RoundDataChanged onRoundDataChanged;

	public static void EventRoundDataChanged(bool roundStarted)
	{
		if (onRoundDataChanged != null)
			onRoundDataChanged(roundStarted);
	}

	/// <summary>
	/// The round being played, 0 before the first.
	/// </summary>
	public static int CurrentRound;

	public Spawner[] spawners;

	protected bool roundActive;

	protected float firstRoundDelay = 2f;
	protected float roundPause = 5f;
	protected float checkTime = 1f;

	void OnEnable()
	{
		GameController.onGameOver += StopAllCoroutines;
	}

	void OnDisable()
	{
		GameController.onGameOver -= StopAllCoroutines;
	}

	void Start()
	{
		// A late joiner takes the round in play, and whether it is still being fought, from the
		// room, and shows it.
		object round, active;
		CurrentRound = PhotonNetwork.room != null && PhotonNetwork.room.customProperties.TryGetValue("round", out round) ? (int)round : 0;
		// Round 0 is the lobby's reset, which leaves the last match's "roundactive" behind.
		if (CurrentRound > 0)
		{
			roundActive = PhotonNetwork.room.customProperties.TryGetValue("roundactive", out active) && (bool)active;
			EventRoundDataChanged(roundActive);
		}

		StartCoroutine(Rounds());
	}

	/// <summary>
	/// Runs on every client, but only the master acts, so a new master carries on the rounds.
	/// </summary>
	protected IEnumerator Rounds()
	{
		yield return new WaitForSeconds(firstRoundDelay);

		while (true)
		{
			if (PhotonNetwork.isMasterClient)
			{
				if (!roundActive)
				{
					StartRound(CurrentRound + 1);
				}
				else if (RoundOver())
				{
					PhotonNetwork.room.SetCustomProperties(new Hashtable() { { "roundactive", false } });
					yield return new WaitForSeconds(roundPause);
					StartRound(CurrentRound + 1);
				}
			}

			yield return new WaitForSeconds(checkTime);
		}
	}

	protected void StartRound(int round)
	{
		PhotonNetwork.room.SetCustomProperties(new Hashtable() { { "round", round }, { "state", "in game" }, { "roundactive", true } });
	}

	protected bool RoundOver()
	{
		for (int i = 0; i < spawners.Length; i++)
		{
			if (spawners[i].Queue > 0)
				return false;
		}
		return GameObject.FindGameObjectWithTag("Robot") == null;
	}

	void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
	{
		object value;
		if (propertiesThatChanged.TryGetValue("round", out value))
		{
			CurrentRound = (int)value;

			// Round 0 is the lobby's reset, not a round.
			if (CurrentRound > 0)
			{
				// 2 + 2 × round robots, dealt out over the spawners; the Queue setter adds.
				int robots = 2 + 2 * CurrentRound;
				for (int i = 0; i < robots && spawners.Length > 0; i++)
				{
					spawners[i % spawners.Length].Queue = 1;
				}
				EventRoundDataChanged(true);
			}
		}

		if (propertiesThatChanged.TryGetValue("roundactive", out value))
		{
			roundActive = (bool)value;
			if (!roundActive)
			{
				if (SoundEffectsManager.current != null)
					SoundEffectsManager.current.PlayRoundEnded();
				EventRoundDataChanged(false);
			}
		}
	}
}
