/*
 * Queues HUD text messages and plays them one at a time: each pops in from five times normal size,
 * holds, then fades out. AddHUDMessage appends to the list and starts SendMessages only when it is
 * not already running. That loop checks each frame and starts the next message once Message clears
 * busy. current is assigned in Start, so callers reaching it earlier find null.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HUDMessage : MonoBehaviour {
    public static HUDMessage current;

    public RectTransform messageTextTransform;
    public CanvasGroup messageTextCanvasGroup;
    public Text messageText;

    protected bool busy;
    protected bool sending;

    protected Vector3 startSize = new Vector3(5, 5, 5);
    protected Vector3 endSize = new Vector3(1, 1, 1);
    protected float scaleSpeed = 15;
    protected float waitTime = 0.8F;
    protected float fadeSpeed = 10;

    /// <summary>
    /// First-in, first-out: SendMessages always takes index 0.
    /// </summary>
    protected List<string> msgs = new List<string>();

    void Start()
    {
        current = this;
        messageText.enabled = false;
    }

    public void AddHUDMessage(string msg)
    {
        msgs.Add(msg);
        if (!sending)
        {
            StartCoroutine(SendMessages());
        }
    }

    protected IEnumerator SendMessages()
    {
        sending = true;
        while (msgs.Count > 0)
        {
            if (!busy)
            {
                StartCoroutine(Message(msgs[0]));
                msgs.RemoveAt(0);
            }

            yield return null;
        }

        sending = false;
    }

    #region Animation

    protected IEnumerator Message(string msg)
    {
        busy = true;

        messageText.text = msg;
        messageText.enabled = true;

        messageTextCanvasGroup.alpha = 1;
        messageTextTransform.localScale = startSize;

        // Slerp by deltaTime times speed eases the scale toward endSize and stops once x is within
        // 0.01 of it.
        while (messageTextTransform.localScale.x > endSize.x + 0.01F)
        {
            messageTextTransform.localScale = Vector3.Slerp(messageTextTransform.localScale, endSize, Time.deltaTime * scaleSpeed);
            yield return null;
        }

        yield return new WaitForSeconds(waitTime);

        // At fadeSpeed 10 the fade takes about a tenth of a second.
        while (messageTextCanvasGroup.alpha > 0)
        {
            messageTextCanvasGroup.alpha -= Time.deltaTime * fadeSpeed;
            yield return null;
        }

        busy = false;
        yield return null;
    }

    #endregion

}
