using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The local player's health. Damage that brings it to 0 downs the player: Inputs and the
/// listeners are told, and the player's "downed" property is published for GameController.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
	public delegate void DownedStateChanged(bool downed);
	public static event DownedStateChanged onDownedStateChanged;

	public int health = 100;
	public int maxHealth = 100;

	protected int normalMaxHealth = 100;
	protected int perkMaxHealth = 150;

	void Start()
	{
		// A property left from an earlier match would count this player as downed.
		PublishDowned(false);
	}

	/// <summary>
	/// The health perk raises the maximum, and health with it, by 50; losing it takes them back.
	/// </summary>
	public void ChangeMaxHealth(bool perk)
	{
		int newMax = perk ? perkMaxHealth : normalMaxHealth;
		health = Mathf.Clamp(health + newMax - maxHealth, 0, newMax);
		maxHealth = newMax;
	}

	public void TakeDamage(int damage)
	{
		if (Inputs.LocalPlayerDowned)
			return;

		health = Mathf.Max(health - damage, 0);
		if (health == 0)
		{
			Inputs.LocalPlayerDowned = true;
			PublishDowned(true);
			if (onDownedStateChanged != null)
				onDownedStateChanged(true);
		}
	}

	protected void PublishDowned(bool downed)
	{
		PhotonNetwork.player.SetCustomProperties(new Hashtable() { { "downed", downed } });
	}
}
