using System.Collections.Generic;

/// <summary>
/// Names, armory stats and in-match points prices by SKU: weapons, sights, perks and the weapon
/// upgrade station. An unknown SKU reads as an empty name, 0 points and 0 stats.
/// </summary>
public static class Inventory
{
	class Item
	{
		public string name;
		public int points;
		public float damage, rpm, capacity, spread, zoom;

		public Item(string name, int points, float damage = 0, float rpm = 0, float capacity = 0, float spread = 0, float zoom = 0)
		{
			this.name = name;
			this.points = points;
			this.damage = damage;
			this.rpm = rpm;
			this.capacity = capacity;
			this.spread = spread;
			this.zoom = zoom;
		}
	}

	static readonly Item none = new Item(string.Empty, 0);

	static readonly Dictionary<string, Item> items = new Dictionary<string, Item>()
	{
		{ "WEAPON_PISTOL_01", new Item("Niner", 500, damage: 30, rpm: 350, capacity: 12, spread: 2f) },
		{ "WEAPON_SMG_01", new Item("Hornet", 1000, damage: 22, rpm: 900, capacity: 30, spread: 3.5f) },
		{ "WEAPON_SHOTGUN_01", new Item("Breacher", 1250, damage: 120, rpm: 80, capacity: 6, spread: 8f) },
		{ "WEAPON_RIFLE_01", new Item("Vanguard", 1500, damage: 35, rpm: 600, capacity: 30, spread: 2.5f) },
		{ "WEAPON_SNIPER_01", new Item("Longbow", 2000, damage: 150, rpm: 45, capacity: 5, spread: 0.5f) },
		{ "WEAPON_LMG_01", new Item("Hailstorm", 2500, damage: 32, rpm: 700, capacity: 100, spread: 4.5f) },
		{ "WEAPON_MELEE_01", new Item("Wrench", 0, damage: 100, rpm: 60) },
		{ "SIGHT_IRON", new Item("Iron Sights", 0, zoom: 1.1f) },
		{ "SIGHT_REDDOT", new Item("Red Dot", 250, zoom: 1.25f) },
		{ "SIGHT_HOLO", new Item("Holographic", 500, zoom: 1.5f) },
		{ "SIGHT_ACOG", new Item("Combat Scope", 750, zoom: 2.5f) },
		{ "PERK_HEALTH", new Item("Tough Skin", 2500) },
		{ "PERK_FALL", new Item("Soft Landing", 1500) },
		{ "PERK_CARRY", new Item("Deep Pockets", 2000) },
		{ "PERK_SPEED", new Item("Quick Feet", 2000) },
		{ "PERK_HANDS", new Item("Swift Hands", 3000) },
		// The station's real price depends on the weapon's level and is kept by
		// UpgradeController; this is the first level's.
		{ "WEAPON_UPGRADE", new Item("Weapon Upgrade", 1000) },
	};

	static Item Find(string sku)
	{
		Item item;
		return sku != null && items.TryGetValue(sku, out item) ? item : none;
	}

	public static string ReturnName(string sku)
	{
		return Find(sku).name;
	}

	/// <summary>
	/// stat is "damage", "rpm", "capacity" or "spread" for a weapon, "zoom" for a sight; any
	/// other reads 0.
	/// </summary>
	public static float ReturnStat(string sku, string stat)
	{
		Item item = Find(sku);
		switch (stat)
		{
		case "damage":
			return item.damage;
		case "rpm":
			return item.rpm;
		case "capacity":
			return item.capacity;
		case "spread":
			return item.spread;
		case "zoom":
			return item.zoom;
		}
		return 0f;
	}

	public static int ReturnPointsPrice(string sku)
	{
		return Find(sku).points;
	}
}
