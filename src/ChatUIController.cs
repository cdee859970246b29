using UnityEngine;
using System.Collections;

/// <summary>
/// Shows and hides the chat panel with a fade, as the settings and profile menus do theirs.
/// </summary>
public class ChatUIController : MonoBehaviour
{
	public delegate void EnableChat(bool enable);
	public static event EnableChat onEnableChat;

	public CanvasGroup chatGroup;

	/// <summary>
	/// While a fade runs, further show or hide requests are dropped.
	/// </summary>
	protected bool busy;
	protected float fadeSpeed = 5f;

	public static void EventEnableChat(bool enable)
	{
		if (onEnableChat != null)
			onEnableChat(enable);
	}

	void OnEnable()
	{
		onEnableChat += _EnableChat;
	}

	void OnDisable()
	{
		onEnableChat -= _EnableChat;
	}

	void Start()
	{
		chatGroup.alpha = 0f;
		chatGroup.interactable = false;
		chatGroup.gameObject.SetActive(false);
	}

	/// <summary>
	/// Every request shows the panel, whatever the argument; the false raised by _DisableChat
	/// finds busy already set.
	/// </summary>
	void _EnableChat(bool enable)
	{
		if (busy)
			return;

		StartCoroutine(ShowHideChat(true));
	}

	public void _DisableChat()
	{
		if (busy)
			return;

		StartCoroutine(ShowHideChat(false));
		EventEnableChat(false);
	}

	protected IEnumerator ShowHideChat(bool show)
	{
		busy = true;

		if (show)
		{
			chatGroup.gameObject.SetActive(true);
			while (chatGroup.alpha < 1f)
			{
				chatGroup.alpha += Time.deltaTime * fadeSpeed;
				yield return null;
			}
			chatGroup.interactable = true;
		}
		else
		{
			chatGroup.interactable = false;
			while (chatGroup.alpha > 0f)
			{
				chatGroup.alpha -= Time.deltaTime * fadeSpeed;
				yield return null;
			}
			chatGroup.gameObject.SetActive(false);
		}

		busy = false;
	}
}
