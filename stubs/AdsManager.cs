// Stand-in for the ad service: a rewarded ad that "plays" for a few seconds of simulated time and pays nothing.
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows rewarded ads. While one plays, watchingAd is true and the app is paused, as on a phone:
/// OnApplicationPause(true) goes to every script at the start, OnApplicationPause(false) at the end.
/// No reward is named anywhere, so none is paid.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public static AdsManager current;
	public static bool watchingAd;

	/// <summary>
	/// How long an ad plays, in seconds of simulated time.
	/// </summary>
	public float adLength = 3f;

	bool playing;

	void Start()
	{
		current = this;
	}

	void OnDisable()
	{
		// A destroyed or hidden manager's coroutine stops, so its ad ends here.
		if (playing)
		{
			playing = false;
			watchingAd = false;
		}
	}

	public void ShowRewardedAd()
	{
		if (watchingAd)
		{
			return;
		}
		StartCoroutine(PlayAd());
	}

	IEnumerator PlayAd()
	{
		playing = true;
		watchingAd = true;
		Debug.Log("Ad: a rewarded ad plays for " + adLength + " s.");
		Host.Broadcast("OnApplicationPause", true);
		yield return new WaitForSeconds(adLength);
		Host.Broadcast("OnApplicationPause", false);
		playing = false;
		watchingAd = false;
		Debug.Log("Ad: finished.");
	}
}
