/*
 * Shows the end-of-game stats screen when GameController raises onGameOver, counting rounds,
 * kills, revives and the coins they earn upward one step at a time, while a second coroutine
 * animates the XP gained since Start. Start takes a snapshot of the player's rank info and fills
 * the rank widgets, so XPCounter can later compare it with the new totals. StatsCounter runs its
 * counters one after another and then announces the coins. A touch after the first delay jumps the
 * stats to their final values. hasShowed keeps the coin message from repeating across its three
 * callers.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOverUIController : MonoBehaviour {
    
    /// <summary>
    /// Found by tag in Start; read only at game over for kills and revives.
    /// </summary>
    protected PlayerScore playerScore;
    public GameObject gameOverScreen;

    protected AudioSource[] sources;
    /// <summary>
    /// Captured in GameOver and read by both the counters and SkipCounting.
    /// </summary>
    protected int finalRound;
    protected int finalKills;
    protected int finalRevives;

    [Space(10)]
    public Text roundsText;

    public Text killsText;

    public Text revivesText;

    public Text creditsText;

    [Space(20)]
    public Text currentRank;

    public Image currentRankIconImage;

    [Space(5)]
    public Text nextRank;

    public Image nextRankIcon;

    [Space(5)]
    public Text xpDetails;

    [Space(5)]
    public Image xpBar;

    /// <summary>
    /// Stays false until StatsCounter's opening delay passes, so touches before then are ignored.
    /// </summary>
    protected bool canSkip;
    /// <summary>
    /// counterTime is the wait per counted unit; delayTime is the pause after each counter, and
    /// five times it (one second) before counting starts.
    /// </summary>
    protected float counterTime = 0.01f;
    protected float delayTime = 0.2f;

    /// <summary>
    /// currentXp and currentXpDone start from the Start snapshot and are raised one unit at a time
    /// by XPCounter; currentXpLeft is the level's XP requirement, used only for the first label.
    /// </summary>
    protected int currentXp;
    protected int currentXpDone;
    protected int currentXpLeft;

    protected int currentLevel;
    protected int currentNextLevel;
    protected Sprite currentRankIcon;
    protected Sprite currentNextRankIcon;

    protected int finalCredits;
    protected bool hasShowed;

    protected void OnEnable()
    {
        GameController.onGameOver += GameOver;
    }

    protected void OnDisable()
    {
        GameController.onGameOver -= GameOver;
    }

    /// <summary>
    /// Runs before any game over, so the rank widgets show the pre-game state until XPCounter
    /// updates them.
    /// </summary>
    void Start () {
        sources = GetComponents<AudioSource>();
        playerScore = GameObject.FindGameObjectWithTag("PlayerScore").GetComponent<PlayerScore>();

        if (playerScore == null)
        {
            Debug.LogError("gameoveruicontroller could not find playerscore");
        }

        gameOverScreen.SetActive(false);

        RankInfo rankInfo = LevelController.current.GetRankInfo();
        currentXp = rankInfo.totalXp;
        currentXpDone = rankInfo.xpDoneThisLevel;
        currentLevel = rankInfo.level;
        currentNextLevel = rankInfo.nextLevel;
        currentRankIcon = rankInfo.rankIcon;
        currentNextRankIcon = rankInfo.nextRankIcon;

        currentXpLeft = LevelController.current.GetLevelXp(currentLevel);

        currentRank.text = currentLevel.ToString();
        currentRankIconImage.sprite = currentRankIcon;
        nextRank.text = currentNextLevel.ToString();
        nextRankIcon.sprite = currentNextRankIcon;
        xpDetails.text = currentXpDone.ToString("N0") + "XP / " + currentXpLeft.ToString("N0") + "XP";
        // The bar's x scale is the level fraction: 250 of 1000 XP gives 0.25.
        xpBar.rectTransform.localScale = new Vector2((float)currentXpDone / (float)LevelController.current.GetLevelXp(currentLevel), 1.0f);

    }
	
    void Update()
    {
        // Only touches count; mouse input does not trigger a skip.
        if (canSkip && Input.touchCount > 0)
        {
            SkipCounting();
        }
    }

    protected void GameOver()
    {
        gameOverScreen.SetActive(true);

        finalRound = RobotController.CurrentRound;
        finalKills = playerScore.Kills;
        finalRevives = playerScore.Revives;

        StartCoroutine(StatsCounter());
        StartCoroutine(XPCounter());

        // Fallback coin message after 12 seconds; StatsCounter cancels it if it finishes first.
        Invoke("ShowAddedCoins", 12);
    }

    protected IEnumerator StatsCounter()
    {
        roundsText.text = "0";
        killsText.text = "0";
        revivesText.text = "0";
        creditsText.text = "0";

        // The current round earns nothing: round 5 with a cfr of 10 gives 40 credits.
        int creditsRounds = (finalRound-1) * List.cfr;
        int creditsKills = finalKills * List.cfk;
        int creditsRevives = finalRevives * List.cfrev;

        finalCredits = creditsRounds + creditsKills + creditsRevives;

        yield return new WaitForSeconds(delayTime*5);
        canSkip = true;

        // creditsText is counted in three stages, each resuming where the last stopped, so it
        // shows a running total.
        yield return StartCoroutine(Counter(roundsText, 0, finalRound));
        yield return StartCoroutine(Counter(creditsText, 0, creditsRounds));

        yield return StartCoroutine(Counter(killsText, 0, finalKills));
        yield return StartCoroutine(Counter(creditsText, creditsRounds, creditsRounds+creditsKills));

        yield return StartCoroutine(Counter(revivesText, 0, finalRevives));
        yield return StartCoroutine(Counter(creditsText, creditsRounds + creditsKills, finalCredits));

        // CancelInvoke drops every pending Invoke on this behaviour, here the scheduled
        // ShowAddedCoins.
        CancelInvoke();
        ShowAddedCoins();
    }

    protected IEnumerator XPCounter()
    {
        // Reads rank info again after two seconds, so the difference covers XP awarded since
        // Start.
        yield return new WaitForSeconds(2);
        RankInfo newInfo = LevelController.current.GetRankInfo();
        int xpDifference = newInfo.totalXp - currentXp;

        // Aims for about 300 steps whatever the gain: 4500 XP gives 15 per step, while 100 XP
        // gives 0, clamped to 1, so 100 steps.
        int countsPerIteration = xpDifference / 300;
        countsPerIteration = (int)Mathf.Clamp(countsPerIteration,1,Mathf.Infinity);

        while (currentXp < newInfo.totalXp)
        {
            for (int i = 0; i < countsPerIteration; i++)
            {
                // A level-up resets the in-level count once it reaches the requirement; at
                // level_max the count keeps rising and the bar is clamped below.
                if (currentXpDone >= LevelController.current.GetLevelXp(currentLevel) && currentLevel < List.level_max)
                {
                    currentXpDone = 0;
                    currentLevel++;
                    currentRankIconImage.sprite = LevelController.current.GetRankIcon(currentLevel);
                    nextRankIcon.sprite = LevelController.current.GetRankIcon(currentLevel+1);
                    sources[0].Play();
                    IAPMessage.current.ShowIAPMessage("Level up!\nYou reached level " + currentLevel);
                }

                currentXpDone++;
                currentXp++;
            }

            // sources[1] is the tick and sources[0] the level-up sound, so at least two
            // AudioSources are needed.
            sources[1].Play();
            currentRank.text = currentLevel.ToString();
            if (currentLevel < List.level_max)
            {
                nextRank.text = (currentLevel + 1).ToString();
            }

            xpDetails.text = currentXpDone.ToString("N0") + "XP / " + LevelController.current.GetLevelXp(currentLevel).ToString("N0") + "XP";

            float barPercentage = (float)currentXpDone / (float)LevelController.current.GetLevelXp(currentLevel);
            barPercentage = Mathf.Clamp01(barPercentage);

            xpBar.rectTransform.localScale = new Vector2(barPercentage, 1.0f);

            yield return new WaitForFixedUpdate();
        }

        // The final label uses newInfo's in-level XP rather than the counted value.
        xpDetails.text = newInfo.xpDoneThisLevel.ToString("N0") + "XP / " + LevelController.current.GetLevelXp(currentLevel).ToString("N0") + "XP";

    }

    protected void ShowAddedCoins()
    {
        // Zero or negative credits show nothing.
        if (finalCredits > 0 && !hasShowed)
        {
            hasShowed = true;
            IAPMessage.current.ShowIAPMessage(finalCredits + " coins have been added to your balance!");
        }
    }

    /// <summary>
    /// Counts from startValue+1 up to value, one per counterTime with a sound each; if value is not
    /// above startValue only the trailing delay runs.
    /// </summary>
    protected IEnumerator Counter(Text text,int startValue, int value)
    {
        int i = startValue;
        while (i < value)
        {
            yield return new WaitForSeconds(counterTime);
            i++;
            text.text = i.ToString();
            SoundEffectsManager.current.PlayCountSound();
        }
        yield return new WaitForSeconds(delayTime);
    }

    protected void SkipCounting()
    {
        // Halts every coroutine on this behaviour, including XPCounter, which leaves the XP
        // widgets where they stopped; canSkip stays true, so later touches repeat this.
        StopAllCoroutines();

        roundsText.text = finalRound.ToString();
        killsText.text = finalKills.ToString();
        revivesText.text = finalRevives.ToString();
        creditsText.text = finalCredits.ToString();
        ShowAddedCoins();
    }
}
