/*
 * Fades a CanvasGroup in or out over several frames through a coroutine, driven by the static
 * onEnableSettingsMenu event; busy blocks a new fade while one runs.
 */
using UnityEngine;
using System.Collections;

public class SettingsMenuController : MonoBehaviour
{
	public delegate void EnableSettingsMenu(bool enable);
	public static event EnableSettingsMenu onEnableSettingsMenu;

	public CanvasGroup settingsMenuGroup;

	protected bool busy;
	/// <summary>
	/// Alpha units per second; at 5 a full fade takes about 0.2 seconds.
	/// </summary>
	protected float fadeSpeed = 5;

	public static void EventEnableSettingsMenu(bool enable)
	{
		if (onEnableSettingsMenu != null)
			onEnableSettingsMenu(enable);
	}

	void OnEnable()
	{
		onEnableSettingsMenu += _EnableSettingsMenu;
	}

	void OnDisable()
	{
		onEnableSettingsMenu -= _EnableSettingsMenu;
	}

	void Start ()
	{
		settingsMenuGroup.alpha = 0;
		settingsMenuGroup.interactable = false;
		settingsMenuGroup.gameObject.SetActive(false);
	}

	void _EnableSettingsMenu(bool enable)
	{
		if (busy)
			return;
		
		StartCoroutine(ShowHideSettings(true));
	}

	public void _DisableSettingsMenu()
	{
		if (busy)
			return;
		
		StartCoroutine(ShowHideSettings(false));
		// The coroutine sets busy before its first yield, so when this event reaches
		// _EnableSettingsMenu on this object during the fade, that call returns early.
		EventEnableSettingsMenu(false);
	}

	protected IEnumerator ShowHideSettings(bool show)
	{
		busy = true;

		if (show)
		{
			settingsMenuGroup.gameObject.SetActive(true);
			while(settingsMenuGroup.alpha < 1)
			{
				settingsMenuGroup.alpha += Time.deltaTime*fadeSpeed;
				yield return null;
			}
			settingsMenuGroup.interactable = true;
		}
		else
		{
			settingsMenuGroup.interactable = false;
			while(settingsMenuGroup.alpha > 0)
			{
				settingsMenuGroup.alpha -= Time.deltaTime*fadeSpeed;
				yield return null;
			}
			settingsMenuGroup.gameObject.SetActive(false);
		}
		
		busy = false;
	}
}
