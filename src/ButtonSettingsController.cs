using UnityEngine;

/// <summary>
/// The in-match buttons' settings: layout, colour, frame, opacity and text. Each change follows
/// SettingsController's pattern (0 resets to the default, any other i steps and wraps to the
/// opposite bound, a log line, then the save event), raised through the SettingsController beside
/// it.
/// </summary>
public class ButtonSettingsController : MonoBehaviour
{
	/// <summary>
	/// Writes the default position and size of all five buttons, then raises the save event once.
	/// </summary>
	public void ResetButtonTransforms()
	{
		SetVector(SettingsList.shoot_button_pos_x_key, SettingsList.shoot_button_pos_y_key, SettingsList.shoot_button_pos_default);
		SetVector(SettingsList.reload_button_pos_x_key, SettingsList.reload_button_pos_y_key, SettingsList.reload_button_pos_default);
		SetVector(SettingsList.aim_button_pos_x_key, SettingsList.aim_button_pos_y_key, SettingsList.aim_button_pos_default);
		SetVector(SettingsList.switch_button_pos_x_key, SettingsList.switch_button_pos_y_key, SettingsList.switch_button_pos_default);
		SetVector(SettingsList.melee_button_pos_x_key, SettingsList.melee_button_pos_y_key, SettingsList.melee_button_pos_default);

		SetVector(SettingsList.shoot_button_width_key, SettingsList.shoot_button_height_key, SettingsList.shoot_button_size_default);
		SetVector(SettingsList.reload_button_width_key, SettingsList.reload_button_height_key, SettingsList.reload_button_size_default);
		SetVector(SettingsList.aim_button_width_key, SettingsList.aim_button_height_key, SettingsList.aim_button_size_default);
		SetVector(SettingsList.switch_button_width_key, SettingsList.switch_button_height_key, SettingsList.switch_button_size_default);
		SetVector(SettingsList.melee_button_width_key, SettingsList.melee_button_height_key, SettingsList.melee_button_size_default);

		SaveNewSettings();
	}

	public void ChangeButtonColor(int i)
	{
		ChangeInt(SettingsList.button_color_key, i, SettingsList.button_color_default, SettingsList.button_color_min, SettingsList.button_color_max);
	}

	public void ChangeButtonFrame(int i)
	{
		ChangeInt(SettingsList.button_frame_key, i, SettingsList.button_frame_default, SettingsList.button_frame_min, SettingsList.button_frame_max);
	}

	public void ChangeButtonOpacity(int i)
	{
		ChangeInt(SettingsList.button_opacity_key, i, SettingsList.button_opacity_default, SettingsList.button_opacity_min, SettingsList.button_opacity_max);
	}

	/// <summary>
	/// Any nonzero i flips the flag, as SettingsController's bool settings do.
	/// </summary>
	public void ChangeButtonTextVisibility(int i)
	{
		string key = SettingsList.show_button_text_key;

		if (i == 0)
		{
			UPlayerPrefs.SetBool(key, SettingsList.show_button_text_default);
			SaveNewSettings();
			return;
		}

		UPlayerPrefs.SetBool(key, !UPlayerPrefs.GetBool(key));

		SettingsLog.AddLogMsg(key + " = " + UPlayerPrefs.GetBool(key));

		SaveNewSettings();
	}

	/// <summary>
	/// Not modular: a step past either bound stores the opposite bound, and the log shows the
	/// stored value.
	/// </summary>
	protected void ChangeInt(string key, int i, int defaultValue, int min, int max)
	{
		if (i == 0)
		{
			UPlayerPrefs.SetInt(key, defaultValue);
			SaveNewSettings();
			return;
		}

		int val = UPlayerPrefs.GetInt(key) + i;
		if (val > max)
			UPlayerPrefs.SetInt(key, min);
		else if (val < min)
			UPlayerPrefs.SetInt(key, max);
		else
			UPlayerPrefs.SetInt(key, val);

		SettingsLog.AddLogMsg(key + " = " + UPlayerPrefs.GetInt(key));

		SaveNewSettings();
	}

	protected void SetVector(string xKey, string yKey, Vector2 value)
	{
		UPlayerPrefs.SetFloat(xKey, value.x);
		UPlayerPrefs.SetFloat(yKey, value.y);
	}

	/// <summary>
	/// onSaveSettings can only be raised inside SettingsController, so it goes through its public
	/// SaveNewSettings.
	/// </summary>
	protected void SaveNewSettings()
	{
		GetComponent<SettingsController>().SaveNewSettings();
	}
}
