using UnityEngine;

/// <summary>
/// The local player's weapons: the one in hand and how much spare ammo can be carried.
/// </summary>
public class WeaponController : MonoBehaviour
{
	/// <summary>
	/// The weapon in hand, a child carrying WeaponUpgrades.
	/// </summary>
	public GameObject activeWeapon;
	public int carryAmount = 120;

	protected int normalCarryAmount = 120;
	protected int upgradedCarryAmount = 180;

	public GameObject ActiveWeapon
	{
		get { return activeWeapon; }
	}

	public void ChangeCarryAmount(bool perk)
	{
		carryAmount = perk ? upgradedCarryAmount : normalCarryAmount;
	}
}
