/// <summary>
/// The game's shop SKUs, camo material paths, match rewards, level table and saved keys. The SKUs
/// must match the products in ShopProducts.json.
/// </summary>
public class List
{
	/// <summary>
	/// Index order is the armory's weapon order (WeaponSelector's children); the pistol comes
	/// first and the melee weapon last.
	/// </summary>
	public static string[] weaponSKUs = new string[] { "WEAPON_PISTOL_01", "WEAPON_SMG_01", "WEAPON_SHOTGUN_01", "WEAPON_RIFLE_01", "WEAPON_SNIPER_01", "WEAPON_LMG_01", "WEAPON_MELEE_01" };

	/// <summary>
	/// Index 0 is the default sight, never bought. A sight product is a weapon SKU followed by a
	/// sight SKU.
	/// </summary>
	public static string[] sightSKUs = new string[] { "SIGHT_IRON", "SIGHT_REDDOT", "SIGHT_HOLO", "SIGHT_ACOG" };

	/// <summary>
	/// Index i is saved as a weapon's "_CAMO" value and picks the i-th camo path below.
	/// </summary>
	public static string[] camoSKUs = new string[] { "CAMO_STANDARD", "CAMO_LIGHT", "CAMO_FIRSTSNOW", "CAMO_ORANGE", "CAMO_RED", "CAMO_BLUE", "CAMO_STRIPEYBLUE", "CAMO_HONEYCOMB", "CAMO_PIXELS", "CAMO_SHARP", "CAMO_DIGITAL", "CAMO_FADE" };

	/// <summary>
	/// Resources paths of the camo materials.
	/// </summary>
	public static string camo_standard_path = "Camos/Standard";
	public static string camo_light_path = "Camos/Light";
	public static string camo_firstsnow_path = "Camos/FirstSnow";
	public static string camo_orange_path = "Camos/Orange";
	public static string camo_red_path = "Camos/Red";
	public static string camo_blue_path = "Camos/Blue";
	public static string camo_stripeyblue_path = "Camos/StripeyBlue";
	public static string camo_honeycomb_path = "Camos/Honeycomb";
	public static string camo_pixels_path = "Camos/Pixels";
	public static string camo_sharp_path = "Camos/Sharp";
	public static string camo_digital_path = "Camos/Digital";
	public static string camo_fade_path = "Camos/Fade";

	/// <summary>
	/// Credits paid at game over per round survived, per kill and per revive, as coins and as XP.
	/// </summary>
	public static int cfr = 100;
	public static int cfk = 10;
	public static int cfrev = 50;

	/// <summary>
	/// The highest level; LevelController's rank icons go up to 100.
	/// </summary>
	public static int level_max = 100;

	/// <summary>
	/// XP needed to finish each level, from level 0. Levels past the end reuse the last entry.
	/// </summary>
	public static int[] levelXp = new int[] { 500, 750, 1000, 1250, 1500, 2000, 2500, 3000, 4000, 5000 };

	public static string times_started_for_rating_key = "times_started_for_rating";
	public static string has_viewed_tut_key = "has_viewed_tut";
	public static string total_xp_key = "total_xp";
	public static string rounds_testlab_key = "rounds_testlab";
	public static string rounds_yfelcorp_key = "rounds_yfelcorp";
}
