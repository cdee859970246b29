/*
 * Fades the armory menu in and out and switches it between the weapon page and the coin purchase
 * page. The static onEnableArmory event triggers showing and _DisableArmory triggers hiding. Both
 * run the ShowHideArmory coroutine, and its busy flag makes the component ignore further requests
 * until the fade ends. A failed purchase reporting insufficient funds opens the coin page, and the
 * LobbyManager on the Controller-tagged object, if there is one, is told whether that page is
 * shown. Each frame the highlight buttons pulse between their original and light colours.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using SIS;

[RequireComponent(typeof(Armory))]
public class ArmoryMenuController : MonoBehaviour
{
	public delegate void EnabelArmory(bool enable);
	public static event EnabelArmory onEnableArmory;
	public static void EventEnableArmory(bool enable)
	{
		if (onEnableArmory != null)
			onEnableArmory(enable);
	}
	
	LobbyManager lm;

	Armory armory;

	public CanvasGroup armoryMenuGroup;

	public CanvasGroup weaponGroup;
	public CanvasGroup coinsGroup;

	bool busy;

	[Space(10f)]
	public UnityEngine.UI.Button[] highlights;
	public Color[] lightColor;

	float fadeSpeed = 5f;

	List<Color> originalColor = new List<Color>();

	public static ArmoryMenuController current;

	void OnEnable()
	{
		// Any EventEnableArmory call reaches _EnableArmory, which ignores the flag and
		// always tries to show the menu.
		onEnableArmory += _EnableArmory;

		IAPManager.purchaseFailedEvent += HandleFailedPurchase;
	}

	void OnDisable()
	{
		onEnableArmory -= _EnableArmory;

		IAPManager.purchaseFailedEvent -= HandleFailedPurchase;
	}

	void Start()
	{
		// current is set in Start, so it is still null for any code that reads it before this
		// Start has run.
		current = this;

		GameObject controller = GameObject.FindGameObjectWithTag("Controller");

		if (controller != null && controller.GetComponent<LobbyManager>() != null)
		{
			lm = controller.GetComponent<LobbyManager>();
			lm.CoinsSpeculant(false);
		}

		armory = GetComponent<Armory>();

		armoryMenuGroup.alpha = 0f;
		armoryMenuGroup.interactable = false;
		armoryMenuGroup.gameObject.SetActive(false);

		for (int i = 0; i < highlights.Length; i++)
		{
			// originalColor is filled by index so that Update can pair entry i with highlights[i];
			// lightColor needs at least as many entries.
			originalColor.Add(highlights[i].colors.normalColor);
		}
	}
	
	void _EnableArmory(bool enable)
	{
		if (busy)
			return;

		StartCoroutine(ShowHideArmory(true));
	}

	public void _DisableArmory()
	{
		if (busy)
			return;
		
		StartCoroutine(ShowHideArmory(false));
		// The resulting _EnableArmory call does nothing only because the coroutine started
		// above has already set busy.
		EventEnableArmory(false);
		armory.CheckSightOnClose();
	}

	protected IEnumerator ShowHideArmory(bool show)
	{
		busy = true;

		if (show)
		{
			armoryMenuGroup.gameObject.SetActive(true);

			// At fadeSpeed 5, alpha goes from 0 to 1 in about 0.2 seconds, whatever the frame
			// rate.
			while (armoryMenuGroup.alpha < 1f)
			{
				armoryMenuGroup.alpha += Time.deltaTime * fadeSpeed;
				yield return null;
			}

			armoryMenuGroup.interactable = true;
		}
		else
		{
			armoryMenuGroup.interactable = false;
			
			while (armoryMenuGroup.alpha > 0f)
			{
				armoryMenuGroup.alpha -= Time.deltaTime * fadeSpeed;
				yield return null;
			}

			// The object is deactivated only after the fade ends, and interactable was cleared
			// before the fade so that no click lands mid-fade.
			armoryMenuGroup.gameObject.SetActive(false);
		}

		busy = false;
	}
	
	public void ShowHideCoins(bool show)
	{
		if (show)
		{
			weaponGroup.alpha = 0f;
			coinsGroup.alpha = 1f;

			coinsGroup.gameObject.SetActive(true);
			weaponGroup.gameObject.SetActive(false);
			
			if (lm != null)
				lm.CoinsSpeculant(true);
		}
		else
		{
			weaponGroup.alpha = 1f;
			coinsGroup.alpha = 0f;

			coinsGroup.gameObject.SetActive(false);
			weaponGroup.gameObject.SetActive(true);
			
			if (lm != null)
				lm.CoinsSpeculant(false);
		}
	}

	void Update()
	{
		for (int i = 0; i < highlights.Length; i++)
		{
			// anim ranges from -1/3 to 1/3, and Color.Lerp clamps t to 0..1. For half of each
			// cycle the colour stays at the original, and for the other half it reaches at most a
			// third of the way to lightColor. One cycle lasts 2π/3, about 2.1 seconds.
			float anim = Mathf.Sin(Time.time * 3f) / 3f;
			ColorBlock colors = highlights[i].colors;
			colors.normalColor = Color.Lerp(originalColor[i], lightColor[i], anim);
			highlights[i].colors = colors;
		}
	}

	void HandleFailedPurchase(string error)
	{
		// Only this exact error text opens the coin page; this handler ignores every other
		// failure.
		if (error == "Insufficient funds.")
		{
			ShowHideCoins(true);
		}
	}
}
