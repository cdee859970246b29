using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Queues messages and shows them one at a time: scale in, hold, fade out, then hide the canvas.
/// current points at the last instance that ran Start.
/// </summary>
public class IAPMessage : MonoBehaviour 
{
	public static IAPMessage current;
	public RectTransform messageBox;
	public CanvasGroup messageCanvasGroup;
	public Canvas iapCanvas;
	public Text messageText;

	protected bool busy = false;
	protected bool sending = false;
	protected Vector3 startSize = new Vector3(5f, 5f, 5f);
	protected Vector3 endSize = new Vector3(1f, 1f, 1f);
	protected float scaleSpeed = 15f;
	protected float waitTime = 2f;
	protected float fadeSpeed = 5f;

	protected List<string> msgs = new List<string>();

	private void Start ()
	{
		current = this;
		messageText.enabled = false;
		iapCanvas.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only messages still waiting are checked, so text already on screen can be queued again.
	/// </summary>
	public void ShowIAPMessage (string msg)
	{
		// dont add duplicate messages
		for (int i = 0; i < msgs.Count; i ++) 
		{
			if (msgs[i] == msg) 
			{
				return;
			}
		}

		msgs.Add(msg);

		if (!sending) 
		{
			StartCoroutine(SendMessages());
		}
	}

	protected IEnumerator SendMessages ()
	{
		// sending keeps a single pump coroutine alive; busy stops overlapping displays.
		sending = true;

		// while we still have messages
		while (msgs.Count > 0) 
		{
			// if we are not busy showing another message
			// start the message coroutine and remove the message
			if (!busy) 
			{
				// Message sets busy before its first yield, so the next loop pass already waits.
				StartCoroutine(Message(msgs[0]));
				msgs.RemoveAt(0);
			}

			yield return null;
		}

		sending = false;
	}

	protected IEnumerator Message (string msg)
	{
		// make the iap canvas visible
		iapCanvas.gameObject.SetActive(true);
		busy = true;

		// set the message
		messageText.text = msg;

		// show the message
		messageText.enabled = true;

		// start ready canvas alpha
		messageCanvasGroup.alpha = 1f;

		// start at big size
		messageBox.localScale = startSize;

		// scale down the message
		while (messageBox.localScale.x > (endSize.x + 0.01f)) 
		{
			// The gap to endSize shrinks each frame and never quite closes, so the loop stops
			// within 0.01. At 60 fps the factor is 0.25, so a scale of 5 reaches about 1.01 in
			// roughly 21 frames.
			messageBox.localScale = Vector3.Slerp(messageBox.localScale, endSize, Time.deltaTime * scaleSpeed);

			yield return null;
		}

		// wait
		yield return new WaitForSeconds(waitTime);

		// fade out
		while (messageCanvasGroup.alpha > 0f) 
		{
			// At fadeSpeed 5, alpha goes from 1 to 0 in about 0.2 s.
			messageCanvasGroup.alpha -= Time.deltaTime * fadeSpeed;

			yield return null;
		}

		busy = false;
		iapCanvas.gameObject.SetActive(false);
		
		yield return null;
	}
}
