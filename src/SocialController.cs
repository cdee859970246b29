/*
 * Wraps Unity's Social API with the Google Play Games platform: Start activates the platform,
 * fills the leaderboard and achievement IDs, then signs in. After a successful sign-in it unlocks
 * the greeting achievement, posts the stored round counts to two leaderboards, unlocks reached
 * round milestones and raises onAuth. The static current field gives other scripts the instance
 * once Start has run.
 */
using UnityEngine;

public class SocialController : MonoBehaviour {
	
	public delegate void Authenticated ();
	public static event Authenticated onAuth;

	public static SocialController current;

	protected string lead_testlab_rounds;
	protected string lead_yfelcorp_rounds;
	
	protected string ach_hithere;
	
	protected string ach_testlab_rounds_5;
	protected string ach_testlab_rounds_10;
	protected string ach_testlab_rounds_20;
	protected string ach_testlab_rounds_30;
	
	protected string ach_yfelcorp_rounds_5;
	protected string ach_yfelcorp_rounds_10;
	protected string ach_yfelcorp_rounds_20;
	protected string ach_yfelcorp_rounds_30;

	[HideInInspector]
	public string ach_gunenthusiast;
	[HideInInspector]
	public string ach_gunslinger;

	void Start()
	{
		// Set in Start, so current is null until this Start runs.
		current = this;
		// Activation precedes Authenticate so that Social.localUser signs in through Google Play
		// Games.
		GooglePlayGames.PlayGamesPlatform.Activate();

		lead_testlab_rounds = "LEADERBOARD_ID_TESTLAB_ROUNDS";
		lead_yfelcorp_rounds = "LEADERBOARD_ID_YFELCORP_ROUNDS";
		
		ach_hithere = "ACHIEVEMENT_ID_HITHERE";

		ach_testlab_rounds_5 = "ACHIEVEMENT_ID_TESTLAB_ROUNDS_5";
		ach_testlab_rounds_10 = "ACHIEVEMENT_ID_TESTLAB_ROUNDS_10";
		ach_testlab_rounds_20 = "ACHIEVEMENT_ID_TESTLAB_ROUNDS_20";
		ach_testlab_rounds_30 = "ACHIEVEMENT_ID_TESTLAB_ROUNDS_30";
		
		ach_yfelcorp_rounds_5 = "ACHIEVEMENT_ID_YFELCORP_ROUNDS_5";
		ach_yfelcorp_rounds_10 = "ACHIEVEMENT_ID_YFELCORP_ROUNDS_10";
		ach_yfelcorp_rounds_20 = "ACHIEVEMENT_ID_YFELCORP_ROUNDS_20";
		ach_yfelcorp_rounds_30 = "ACHIEVEMENT_ID_YFELCORP_ROUNDS_30";

		ach_gunenthusiast = "ACHIEVEMENT_ID_GUNENTHUSIAST";
		ach_gunslinger = "ACHIEVEMENT_ID_GUNSLINGER";

		Authenticate ();
	}

	private void Authenticate()
	{
		// The callback runs when sign-in finishes; on failure nothing is reported and onAuth is
		// not raised.
		Social.localUser.Authenticate ((bool success) => 
        {
			if(success)
            {
				UnlockAchievement (ach_hithere);
				CheckLeaderboards ();
				CheckAchievements ();
				if(onAuth!=null) 
				{
					onAuth ();
				}
			}
		});
	}

	public void UnlockAchievement(string id)
	{
		// Progress 100 marks the achievement fully unlocked; the result is ignored, and each
		// sign-in resends these reports.
		Social.ReportProgress (id, 100f, (bool success) => {
		});
	}

	public void PostToLeaderboard(int score, string id)
	{
		Social.ReportScore(score, id, (bool success) => {
		});
	}

	public void OpenLeads()
	{
		// When not signed in, a tap starts sign-in instead of opening the view, so the user taps
		// again after it succeeds.
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI ();		
		} else {
			Authenticate();
		}
	}

	public void OpenAch()
	{
		if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI ();	
		} else {
			Authenticate();
		}
	}

	public void CheckLeaderboards()
	{
		// Both totals are read from local storage and posted on every successful sign-in.
		int rounds = UPlayerPrefs.GetInt (List.rounds_testlab_key);
		int roundsYfelcorp = UPlayerPrefs.GetInt (List.rounds_yfelcorp_key);
		
		PostToLeaderboard (rounds, lead_testlab_rounds);
		PostToLeaderboard (roundsYfelcorp, lead_yfelcorp_rounds);
		
	}
	
	public void CheckAchievements()
	{
		int rounds = UPlayerPrefs.GetInt (List.rounds_testlab_key);
		
		// Thresholds are strict and tested separately: 5 rounds unlocks nothing, 6 unlocks the
		// first milestone, 31 unlocks all four, and lower milestones are re-reported each time.
		if (rounds > 5) {
			UnlockAchievement (ach_testlab_rounds_5);
		}
		
		if (rounds > 10) {
			UnlockAchievement (ach_testlab_rounds_10);
		}
		
		
		if (rounds > 20) {
			UnlockAchievement (ach_testlab_rounds_20);
		}
		
		
		if (rounds > 30) {
			UnlockAchievement (ach_testlab_rounds_30);
		}
		
		
		int roundsYfelcorp = UPlayerPrefs.GetInt (List.rounds_yfelcorp_key);
		
		if (roundsYfelcorp > 5) {
			UnlockAchievement (ach_yfelcorp_rounds_5);
		}
		
		
		if (roundsYfelcorp > 10) {
			UnlockAchievement (ach_yfelcorp_rounds_10);
		}
		
		
		if (roundsYfelcorp > 20) {
			UnlockAchievement (ach_yfelcorp_rounds_20);
		}
		
		
		if (roundsYfelcorp > 30) {
			UnlockAchievement (ach_yfelcorp_rounds_30);
		}
		
	}
}
