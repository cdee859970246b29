using UnityEngine;

/// <summary>
/// The local player's movement settings that the perks change.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
	public bool takesFallDamage = true;
	public float speed = 5f;

	protected float normalSpeed = 5f;
	protected float upgradedSpeed = 6.5f;

	/// <summary>
	/// With the fall perk the player takes no fall damage.
	/// </summary>
	public void ChangeFallDamage(bool perk)
	{
		takesFallDamage = !perk;
	}

	public void ChangeSpeedUpgrade(bool perk)
	{
		speed = perk ? upgradedSpeed : normalSpeed;
	}
}
