/*
 * Runs the main menu by switching between screen canvas groups with a fade-out then fade-in and by
 * pulsing the highlight buttons' colours. It hides the whole menu group while the settings,
 * profile or armory panels report they are open. Button handlers forward to other controllers for
 * chat, ads, restoring purchases, social views and an external bug-report page. activeScreen
 * records the visible screen and is set in Start, before any ChangeScreen call can use it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class MenuUIController : MonoBehaviour {

	public GameObject restoreTransactions;

	[Space(10)]
	public CanvasGroup menuGroup;
	public CanvasGroup mainMenu;
	public CanvasGroup playMenu;
	public CanvasGroup roomBrowser;
	public CanvasGroup createCustom;
	public CanvasGroup about;

	public Text versionNumber;

	[Space(10)]
	public Button[] highlights;
	public Color[] lightColor;

	protected CanvasGroup activeScreen;

	/// <summary>
	/// Filled in Start with each highlight's starting normal colour, so it shares indexes with
	/// highlights; lightColor needs at least as many entries as highlights.
	/// </summary>
	protected List<Color> originalColor = new List<Color>();

	protected float fadeSpeed = 10f;

	/// <summary>
	/// Subscribes while enabled and unsubscribes in OnDisable, so the static events stop calling
	/// into this menu once it is disabled or destroyed.
	/// </summary>
	void OnEnable()
    {
        SettingsMenuController.onEnableSettingsMenu += ShowHideUI;
		ProfileMenuController.onEnableProfileMenu += ShowHideUI;
		ArmoryMenuController.onEnableArmory += ShowHideUI;
    }

    void OnDisable()
    {
        SettingsMenuController.onEnableSettingsMenu -= ShowHideUI;
		ProfileMenuController.onEnableProfileMenu -= ShowHideUI;
		ArmoryMenuController.onEnableArmory -= ShowHideUI;
    }

	// Use this for initialization
	void Start () {

		restoreTransactions.SetActive(true);

		mainMenu.gameObject.SetActive (true);
		roomBrowser.gameObject.SetActive (false);
		playMenu.gameObject.SetActive (false);
		createCustom.gameObject.SetActive (false);
		about.gameObject.SetActive (false);

		activeScreen = mainMenu;

		for( int i = 0; i < highlights.Length; i++ )
		{
			originalColor.Add (highlights [i].colors.normalColor);
		}

		versionNumber.text = "v" + Application.version;

	}
	
	// Update is called once per frame
	void Update () {
	
		for( int i = 0; i < highlights.Length; i++ )
		{
			// t swings between -0.1 and 0.1 with a period of about 2.1 seconds, and Color.Lerp
			// clamps negative t to 0, so each button rests at its original colour half the time
			// and moves at most a tenth of the way toward lightColor.
			float t = Mathf.Sin (Time.time * 3f) / 10f;

			// ColorBlock is a struct, so it is copied, edited and assigned back; assigning
			// highlights[i].colors.normalColor directly would not compile.
			ColorBlock colors = highlights[i].colors;
			colors.normalColor = Color.Lerp (originalColor[i], lightColor[i], t);
			highlights[i].colors = colors;
		}


	}

	/// <summary>
	/// hide carries the panel's enable flag: when a panel opens, alpha 0 and non-interactive hide
	/// the menu without deactivating its objects.
	/// </summary>
	private void ShowHideUI(bool hide) 
	{
		if( menuGroup == null )
		{
			return;
		}

		if( !hide ) {	
			menuGroup.alpha = 1;
			menuGroup.interactable = true;
		} 
	
		else 
		{
			menuGroup.alpha = 0;
			menuGroup.interactable = false;
		}
	}

	public void OpenSettings()
	{
		SettingsMenuController.EventEnableSettingsMenu (true);
	}

	public void OpenProfile()
	{
		ProfileMenuController.EventEnableProfileMenu (true);
	}

	public void OpenArmory()
	{
		ArmoryMenuController.EventEnableArmory (true);
	}

	public void OpenArmoryToCoins()
	{
		ArmoryMenuController.EventEnableArmory (true);
		ArmoryMenuController.current.ShowHideCoins (true);
	}

	public void OpenChat ()
	{
		ChatUIController.EventEnableChat (true);
	}

	public void RewardedAd()
	{
		AdsManager.current.ShowRewardedAd ();
	}

	public void RestoreTransactions()
	{
		SIS.IAPManager.RestoreTransactions ();
	}

	public void ReportBugs()
	{
		Application.OpenURL("http://m.me/examplestudio");
	}

	public void ShowLeaderboards()
	{
		SocialController.current.OpenLeads ();
	}

	public void ShowAchievements()
	{
		SocialController.current.OpenAch ();
	}

	public void ChangeScreen(CanvasGroup changeTo)
	{
		// The play screen opens only once DBManager reports a purchased weapon; otherwise the call
		// does nothing.
		if( changeTo == playMenu && !SIS.DBManager.PurchasedWeapon ())
		{
			return;
		}
		StartCoroutine (_ChangeScreen (changeTo));
	}


	/// <summary>
	/// Both groups are non-interactive during the fade, so their buttons ignore clicks
	/// mid-transition. At fadeSpeed 10 and 60 fps alpha changes by about 0.17 per frame, so each
	/// half takes about six frames.
	/// </summary>
	protected IEnumerator _ChangeScreen(CanvasGroup changeTo)
	{
		activeScreen.interactable = false;
		changeTo.interactable = false;

		while(activeScreen.alpha > 0f ) {
			activeScreen.alpha -= Time.deltaTime * fadeSpeed;
			yield return null;
		}
		activeScreen.gameObject.SetActive (false);

		changeTo.gameObject.SetActive (true);

		while(changeTo.alpha < 1f ) {
			changeTo.alpha += Time.deltaTime * fadeSpeed;
			yield return null;
		}
		// activeScreen changes only after the fade-in finishes, so the next change fades out this
		// screen.
		activeScreen = changeTo;

		activeScreen.interactable = true;
	}
}
