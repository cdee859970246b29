using UnityEngine;

/// <summary>
/// Pointer input and the local player's state, shared by the player's classes and the UI.
/// </summary>
public static class Inputs
{
	public static float MouseX
	{
		get { return Input.GetAxis("Mouse X"); }
	}

	public static float MouseY
	{
		get { return Input.GetAxis("Mouse Y"); }
	}

	/// <summary>
	/// Set by PlayerSetup, PlayerHealth, WeaponUpgrades, UpgradeController and
	/// WorldUIInputController.
	/// </summary>
	public static Transform LocalPlayer;
	public static bool LocalPlayerDowned;
	public static int CurrentWeaponCurrentUpgradeLevel;
	public static bool SwiftHands;
	public static bool BuyingUpgrade;
}
