/*
 * Keeps a static list of at most eight recent settings messages, oldest dropped first, and renders
 * them one per line into the Text on the object named SettingsLog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsLog : MonoBehaviour
{
	public static Text log;

	protected static List<string> msgs = new List<string>();
	protected static int logLimit = 7;

	void OnEnable ()
	{
		log = GameObject.Find("SettingsLog").GetComponent<Text>();
		UpdateLog();
	}

	public static void AddLogMsg(string msg)
	{
		if (msgs.Count > logLimit)
			msgs.Remove(msgs[0]);

		msgs.Add(msg);

		UpdateLog();
	}

	static void UpdateLog()
	{
		if (log == null)
			return;

		log.text = string.Empty;
		for (int i=0;i<msgs.Count;i++)
		{
			log.text += msgs[i]+"\n";
		}
	}
}
