using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// On the map's Controller: the end of the match. When every player in the room is downed the
/// master sets the room's "gameover"; on it each client pays the match once and raises onGameOver.
/// </summary>
public class GameController : MonoBehaviour
{
	public delegate void GameOver();
	public static event GameOver onGameOver;

	public static void EventGameOver()
	{
		if (onGameOver != null)
			onGameOver();
	}

	protected bool paid;

	void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
	{
		CheckAllDowned();
	}

	void OnPhotonPlayerDisconnected()
	{
		CheckAllDowned();
	}

	/// <summary>
	/// A player who never published "downed" counts as standing.
	/// </summary>
	protected void CheckAllDowned()
	{
		if (!PhotonNetwork.isMasterClient)
			return;

		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			object downed;
			if (!player.customProperties.TryGetValue("downed", out downed) || !(bool)downed)
				return;
		}

		PhotonNetwork.room.SetCustomProperties(new Hashtable() { { "gameover", true } });
	}

	void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
	{
		object gameOver;
		if (paid || !propertiesThatChanged.TryGetValue("gameover", out gameOver) || !(bool)gameOver)
			return;

		paid = true;
		PayMatch();
		EventGameOver();
	}

	/// <summary>
	/// Pays the credits GameOverUIController counts up, as coins and as XP, and adds the rounds
	/// survived to the map's total. The round the players fell in is not survived, as it earns no
	/// credits, so the rounds are CurrentRound - 1. Nothing is taken when that is below 0.
	/// </summary>
	protected void PayMatch()
	{
		PlayerScore score = GameObject.FindGameObjectWithTag("PlayerScore").GetComponent<PlayerScore>();
		int rounds = Mathf.Max(RobotController.CurrentRound - 1, 0);
		int credits = (RobotController.CurrentRound - 1) * List.cfr + score.Kills * List.cfk + score.Revives * List.cfrev;

		if (credits > 0)
		{
			SIS.DBManager.IncreaseFunds("coins", credits);
			LevelController.current.AddXP(credits);
		}

		// Scene 2 is the test lab map and scene 3 the Yfel Corp one.
		int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		string key = scene == 2 ? List.rounds_testlab_key : scene == 3 ? List.rounds_yfelcorp_key : null;
		if (key != null)
			UPlayerPrefs.SetInt(key, UPlayerPrefs.GetInt(key) + rounds);
	}
}
