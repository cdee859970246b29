/// <summary>
/// Texture quality levels, saved as SettingsList's texture_quality (1 to 4).
/// </summary>
public enum TextureQuality
{
	VeryLow = 1,
	Low,
	Medium,
	High = 4
}
