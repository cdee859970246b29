/// <summary>
/// MSAA choices, saved as SettingsList's anti_aliasing (0 to 3).
/// </summary>
public enum AntiAliasing
{
	NONE = 0,
	X2,
	X4,
	X8
}
