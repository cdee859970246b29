/*
 * Drives the lobby menu buttons. Each Open method raises an enable request on another menu
 * controller. While enabled, this component hides or shows its canvas group in answer to the
 * settings, profile and armory enable events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LobbyUIController : MonoBehaviour 
{
	public CanvasGroup menuGroup;

	private void OnEnable ()
	{
		SettingsMenuController.onEnableSettingsMenu += ShowHideUI;
		ProfileMenuController.onEnableProfileMenu += ShowHideUI;
		ArmoryMenuController.onEnableArmory += ShowHideUI;
	}

	private void OnDisable ()
	{
		SettingsMenuController.onEnableSettingsMenu -= ShowHideUI;
		ProfileMenuController.onEnableProfileMenu -= ShowHideUI;
		ArmoryMenuController.onEnableArmory -= ShowHideUI;
	}

	private void ShowHideUI  (bool hide)
	{
		if (menuGroup == null) 
		{
			return;
		}

		// hide false restores full alpha and input; true makes the group invisible and
		// non-interactive.
		if (!hide) 
		{
			menuGroup.alpha = 1f;
			menuGroup.interactable = true;
		}
		else
		{
			menuGroup.alpha = 0f;
			menuGroup.interactable = false;
		}
	}

	public void OpenSettings ()
	{
		SettingsMenuController.EventEnableSettingsMenu(true);
	}

	public void OpenProfile ()
	{
		ProfileMenuController.EventEnableProfileMenu(true);
	}

	public void OpenArmory ()
	{
		ArmoryMenuController.EventEnableArmory(true);
	}

	public void OpenChat ()
	{
		ChatUIController.EventEnableChat(true);
	}

	public void LeaveGame ()
	{
		PhotonNetwork.LeaveRoom();
		SceneManager.LoadScene(0);
	}
}
