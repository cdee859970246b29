using UnityEngine;

/// <summary>
/// On the local player's root. At Start it starts the match's player state afresh, makes itself
/// the local player for the tag lookups, Inputs and the world UI, and then tells the listeners.
/// </summary>
public class PlayerSetup : MonoBehaviour
{
	public delegate void LocalPlayerActive();
	public static event LocalPlayerActive onLocalPlayerActive;

	public static void EventLocalPlayerActive()
	{
		if (onLocalPlayerActive != null)
			onLocalPlayerActive();
	}

	void Start()
	{
		// Inputs is static and outlives the scene, so a new match clears what the last one left.
		Inputs.LocalPlayerDowned = false;
		Inputs.CurrentWeaponCurrentUpgradeLevel = 0;
		Inputs.SwiftHands = false;
		Inputs.BuyingUpgrade = false;

		// Tagged before the event, because WorldUIInputController looks the tag up when it hears it.
		gameObject.tag = "LocalPlayer";
		Inputs.LocalPlayer = transform;
		GameObject.FindGameObjectWithTag("WorldUIController").GetComponent<WorldUIController>().LocalPlayer = transform;

		EventLocalPlayerActive();
	}
}
