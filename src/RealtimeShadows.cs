/// <summary>
/// Realtime shadow levels, saved as SettingsList's realtime_shadows (0 to 4).
/// </summary>
public enum RealtimeShadows
{
	NONE = 0,
	VERY_LOW,
	LOW,
	MEDIUM,
	MED_HIGH
}
