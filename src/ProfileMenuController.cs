/*
 * Fades the profile panel in and out on a coroutine, driven by the static onEnableProfileMenu
 * event that other scripts raise through EventEnableProfileMenu. busy blocks new show or hide
 * requests until the running fade ends.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class ProfileMenuController : MonoBehaviour {

	public CanvasGroup profileMenuGroup;

	protected bool busy;

	public delegate void EnableProfileMenu (bool enable);
	public static event EnableProfileMenu onEnableProfileMenu;
	public static void EventEnableProfileMenu( bool enable )
	{
		if( onEnableProfileMenu != null )
		{
			onEnableProfileMenu.Invoke (enable);
		}
	}
	
	protected float fadeSpeed = 5f;
	
	void OnEnable()
	{
		onEnableProfileMenu += _EnableProfileMenu;
	}

	void OnDisable()
	{
		onEnableProfileMenu -= _EnableProfileMenu;
	}
	
	// Use this for initialization
	void Start () {
		profileMenuGroup.alpha = 0;
		profileMenuGroup.interactable = false;
		profileMenuGroup.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Fades in whatever the flag's value; closing goes through _DisableProfileMenu.
	/// </summary>
	private void _EnableProfileMenu(bool enable) 
	{
		if (busy) {
			return;
		}
		StartCoroutine (ShowHideProfile (true));
	}
	
	public void _DisableProfileMenu() 
	{
		if (busy) {
			return;
		}
		StartCoroutine (ShowHideProfile (false));
		// The coroutine sets busy before its first yield, so this event's call back into
		// _EnableProfileMenu returns at once; the event then only reaches other listeners, such as
		// the main menu, which shows itself again.
		EventEnableProfileMenu (false);
	}
	
	/// <summary>
	/// Showing activates the object before fading and enables input afterwards; hiding disables
	/// input first and deactivates at the end. At fadeSpeed 5 each fade takes about 0.2 s.
	/// </summary>
	protected IEnumerator ShowHideProfile(bool show) 
	{
		busy = true;
	
		if( show ) {	
			profileMenuGroup.gameObject.SetActive (true);
			while(profileMenuGroup.alpha < 1f) {
				profileMenuGroup.alpha += Time.deltaTime * fadeSpeed;
				yield return null;
			}
			profileMenuGroup.interactable = true;
		} 
		
		else 
		{
			profileMenuGroup.interactable = false;
			while(profileMenuGroup.alpha > 0f) {
				profileMenuGroup.alpha -= Time.deltaTime * fadeSpeed;
				yield return null;
			}
			profileMenuGroup.gameObject.SetActive (false);
		}
		
		busy = false;
	}
}
