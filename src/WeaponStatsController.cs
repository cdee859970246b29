/*
 * Each numeric property keeps its value in a protected field and writes the formatted number into
 * its Text, so reading it back never parses the UI. The name, sight name, camo name and camo icon
 * have no field: they read and write their Text or Image directly. Setting a property is the only
 * step needed; no refresh call follows.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the armory's selected weapon, sight and camo: setting a property writes it into its
/// text or image.
/// </summary>
public class WeaponStatsController : MonoBehaviour
{
	public Text nameText;
	public Text damageText;
	public Text rpmText;
	public Text capacityText;
	public Text spreadText;

	[Space(10)]
	public Text sightNameText;
	public Text zoomText;

	[Space(10)]
	public Text camoNameText;
	public Image camoIconImage;

	/// <summary>
	/// Backing values for Damage, Rpm, Capacity, Spread and Zoom, as last set; they start at 0.
	/// </summary>
	protected float damage, rpm, capacity, spread, zoom;

	public string Name
	{
		// Returns whatever nameText shows now, including text set by anything else.
		get { return nameText.text; }
		set { nameText.text = value; }
	}

	public float Damage
	{
		get { return damage; }
		set { damage = value; damageText.text = value.ToString(); }
	}

	public float Rpm
	{
		get { return rpm; }
		set { rpm = value; rpmText.text = value.ToString(); }
	}

	public float Capacity
	{
		get { return capacity; }
		set { capacity = value; capacityText.text = value.ToString(); }
	}

	public float Spread
	{
		get { return spread; }
		set { spread = value; spreadText.text = value.ToString(); }
	}

	public string SightName
	{
		get { return sightNameText.text; }
		set { sightNameText.text = value; }
	}

	/// <summary>
	/// Shown as a magnification, e.g. "1.5x".
	/// </summary>
	public float Zoom
	{
		get { return zoom; }
		// Only the shown text gets the suffix: Zoom = 2 displays "2x", while the getter returns 2.
		set { zoom = value; zoomText.text = value.ToString() + "x"; }
	}

	public string CamoName
	{
		get { return camoNameText.text; }
		set { camoNameText.text = value; }
	}

	public Sprite CamoIcon
	{
		get { return camoIconImage.sprite; }
		set { camoIconImage.sprite = value; }
	}
}
