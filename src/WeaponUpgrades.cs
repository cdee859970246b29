using UnityEngine;

/// <summary>
/// On a weapon: its in-match upgrade level, 0 to 5.
/// </summary>
public class WeaponUpgrades : MonoBehaviour
{
	public int upgradeLevel;

	protected int maxUpgradeLevel = 5;

	/// <summary>
	/// Raises the level by one up to the maximum, and reports it as the current weapon's level.
	/// </summary>
	public void UpgradeWeaponInGame()
	{
		if (upgradeLevel < maxUpgradeLevel)
			upgradeLevel++;

		Inputs.CurrentWeaponCurrentUpgradeLevel = upgradeLevel;
	}
}
