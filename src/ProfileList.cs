/// <summary>
/// Profile keys, as SettingsList holds the settings' keys.
/// </summary>
public class ProfileList
{
	public static string name_key = "player_name";
}
