/*
 * Stores player options in UPlayerPrefs and changes each through a public method taking a step
 * value i. A zero step writes the setting's default from SettingsList. A nonzero step either moves
 * an integer inside its min..max range with wrap-around or flips a boolean, and most of these post
 * a line to SettingsLog. Every change ends in SaveNewSettings, which raises the static
 * onSaveSettings event for any subscribers. Start writes the defaults once, guarded by flags kept
 * in the same store.
 */
using UnityEngine;

/// <summary>
/// Unity adds a ButtonSettingsController when this component is added, so the GetComponent call in
/// Start has one to find.
/// </summary>
[RequireComponent(typeof(ButtonSettingsController))]
public class SettingsController : MonoBehaviour
{
	public delegate void SaveSettings();
	/// <summary>
	/// Static, so a subscriber hears saves from any SettingsController instance without holding a
	/// reference; it is raised once per Change call, including each reset.
	/// </summary>
	public static event SaveSettings onSaveSettings;

	/// <summary>
	/// Assigned in Start and used only by the first-run block there.
	/// </summary>
	protected ButtonSettingsController buttonSettings;

	/// <summary>
	/// Both blocks run after buttonSettings is assigned, since the first block calls into it.
	/// </summary>
	void Start ()
	{
		buttonSettings = GetComponent<ButtonSettingsController>();

		// The flag is set before the resets. Each setting is then reset by calling its Change
		// method with 0, which writes the default and raises onSaveSettings, so subscribers get
		// one event per setting during this block.
		if (!GetBool("not_first_time"))
		{
			SetBool("not_first_time",true);

			// This uses Unity's PlayerPrefs directly, not UPlayerPrefs. GetInt returns 0 for a
			// missing key, so the original screen size is stored only if it was never stored
			// before.
			if (PlayerPrefs.GetInt("screen_width_original") == 0)
			{
				PlayerPrefs.SetInt("screen_width_original",Screen.width);
				PlayerPrefs.SetInt("screen_height_original",Screen.height);
			}

			ChangeSensitivity(0);
			ChangeSensitivityAiming(0);

			ChangeJoystickSize(0);
			ChangeJoystickDragLength(0);
			ChangeStaticJoystick(0);

			ChangeFieldOfView(0);
			ChangeFieldOfViewScaling(0);

			ChangeTextureQuality(0);
			ChangeTargetFps(0);
			ChangeAnisotropicFiltering(0);
			ChangeResolution(0);
			ChangeAA(0);
			ChangeRealtimeShadows(0);

			ChangeFpsCounter(0);
			ChangeLocalTime(0);
			ChangePlayerIndicators(0);

			// Button layout and look are reset through ButtonSettingsController, passing 0 as for
			// the settings above.
			buttonSettings.ResetButtonTransforms();
			buttonSettings.ChangeButtonColor(0);
			buttonSettings.ChangeButtonFrame(0);
			buttonSettings.ChangeButtonOpacity(0);
			buttonSettings.ChangeButtonTextVisibility(0);
		}

		// A second flag of its own, so these two defaults are written once even where
		// not_first_time is already set.
		if (!GetBool("not_first_time_two"))
		{
			SetBool("not_first_time_two",true);
			ChangeHUDColor(0);
			ChangeAmmoCountSize(0);
		}
	}

	/// <summary>
	/// Pattern shared by every integer setting below: i == 0 writes the default and returns.
	/// Otherwise i is added to the stored value, and a result outside min..max wraps to the
	/// opposite end instead of clamping. With a hypothetical range 1..10, a stored 10 stepped by +1
	/// gives 11 and stores 1, while 1 stepped by -1 stores 10.
	/// </summary>
	public void ChangeSensitivity(int i)
	{
		string key = SettingsList.sensitivity_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.sensitivity_default);
			SettingsLog.AddLogMsg("sensitivity_reset");
			SaveNewSettings();
			return;
		}

		// The step starts from whatever is stored; a stored value already beyond max or below min
		// wraps on the first step in either direction.
		int val = GetInt(key);

		val += i;
		// The wrap stores exactly min or max, not a remainder, so a step of +3 from max - 1 lands
		// on min, not min + 1.
		if (val > SettingsList.sensitivity_max)
			SetInt(key,SettingsList.sensitivity_min);
		else if (val < SettingsList.sensitivity_min)
			SetInt(key,SettingsList.sensitivity_max);
		else
			SetInt(key,val);

		// Reads the value back after the write, so the log shows the wrapped result.
		SettingsLog.AddLogMsg("sensitivity = "+GetInt(SettingsList.sensitivity_key));

		SaveNewSettings();
	}

	public void ChangeSensitivityAiming(int i)
	{
		string key = SettingsList.sensitivity_aiming_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.sensitivity_aiming_default);
			SettingsLog.AddLogMsg("sensitivity_aiming_reset");
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.sensitivity_aiming_max)
			SetInt(key,SettingsList.sensitivity_aiming_min);
		else if (val < SettingsList.sensitivity_aiming_min)
			SetInt(key,SettingsList.sensitivity_aiming_max);
		else
			SetInt(key,val);

		SettingsLog.AddLogMsg("sensitivity_aiming = "+GetInt(SettingsList.sensitivity_aiming_key));

		SaveNewSettings();
	}

	/// <summary>
	/// Unlike the two sensitivity methods, a reset here adds no log line; only a step is logged.
	/// </summary>
	public void ChangeJoystickSize(int i)
	{
		string key = SettingsList.joystick_size_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.joystick_size_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.joystick_size_max)
			SetInt(key,SettingsList.joystick_size_min);
		else if (val < SettingsList.joystick_size_min)
			SetInt(key,SettingsList.joystick_size_max);
		else
			SetInt(key,val);

		SettingsLog.AddLogMsg("joystick_size = "+GetInt(SettingsList.joystick_size_key));

		SaveNewSettings();
	}

	public void ChangeJoystickDragLength(int i)
	{
		string key = SettingsList.joystick_drag_length_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.joystick_drag_length_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.joystick_drag_length_max)
			SetInt(key,SettingsList.joystick_drag_length_min);
		else if (val < SettingsList.joystick_drag_length_min)
			SetInt(key,SettingsList.joystick_drag_length_max);
		else
			SetInt(key,val);

		SettingsLog.AddLogMsg("joystick_drag_length = "+GetInt(SettingsList.joystick_drag_length_key));

		SaveNewSettings();
	}

	/// <summary>
	/// Pattern shared by every boolean setting: 0 writes the default, and any other i, of either
	/// sign or size, just flips the stored value.
	/// </summary>
	public void ChangeStaticJoystick(int i)
	{
		string key = SettingsList.joystick_static_key;

		if (i == 0)
		{
			SetBool(key,SettingsList.joystick_static_default);
			SaveNewSettings();
			return;
		}

		bool val = GetBool(key);

		val = !val;
		SetBool(key,val);

		SettingsLog.AddLogMsg("joystick_static = "+GetBool(SettingsList.joystick_static_key));

		SaveNewSettings();
	}

	public void ChangeFieldOfView(int i)
	{
		string key = SettingsList.field_of_view_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.field_of_view_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.field_of_view_max)
			SetInt(key,SettingsList.field_of_view_min);
		else if (val < SettingsList.field_of_view_min)
			SetInt(key,SettingsList.field_of_view_max);
		else
			SetInt(key,val);

		SettingsLog.AddLogMsg("field_of_view = "+GetInt(SettingsList.field_of_view_key));

		SaveNewSettings();
	}

	public void ChangeFieldOfViewScaling(int i)
	{
		string key = SettingsList.field_of_view_ads_scaling_key;

		if (i == 0)
		{
			SetBool(key,SettingsList.field_of_view_ads_scaling_default);
			SaveNewSettings();
			return;
		}

		bool val = GetBool(key);

		val = !val;
		SetBool(key,val);

		SettingsLog.AddLogMsg("field_of_view_scaling = "+GetBool(SettingsList.field_of_view_ads_scaling_key));

		SaveNewSettings();
	}

	/// <summary>
	/// Its key is tex_quality_key while its limits and default are the texture_quality_ fields;
	/// both names belong to this one setting.
	/// </summary>
	public void ChangeTextureQuality(int i)
	{
		string key = SettingsList.tex_quality_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.texture_quality_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.texture_quality_max)
			SetInt(key,SettingsList.texture_quality_min);
		else if (val < SettingsList.texture_quality_min)
			SetInt(key,SettingsList.texture_quality_max);
		else
			SetInt(key,val);

		SettingsLog.AddLogMsg("texture_quality = "+GetInt(SettingsList.tex_quality_key));

		SaveNewSettings();
	}

	/// <summary>
	/// Logged under the label msaa; the stored integer is written as is, with no conversion here.
	/// </summary>
	public void ChangeAA(int i)
	{
		string key = SettingsList.aa_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.aa_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.aa_max)
			SetInt(key,SettingsList.aa_min);
		else if (val < SettingsList.aa_min)
			SetInt(key,SettingsList.aa_max);
		else
			SetInt(key,val);

		SettingsLog.AddLogMsg("msaa = "+GetInt(SettingsList.aa_key));

		SaveNewSettings();
	}

	/// <summary>
	/// Stores only a position within target_fps_min..target_fps_max; nothing here applies it to
	/// Application.targetFrameRate.
	/// </summary>
	public void ChangeTargetFps(int i)
	{
		string key = SettingsList.target_fps_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.target_fps_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.target_fps_max)
			SetInt(key,SettingsList.target_fps_min);
		else if (val < SettingsList.target_fps_min)
			SetInt(key,SettingsList.target_fps_max);
		else
			SetInt(key,val);

		SettingsLog.AddLogMsg("target_fps = "+GetInt(SettingsList.target_fps_key));

		SaveNewSettings();
	}

	public void ChangeAnisotropicFiltering(int i)
	{
		string key = SettingsList.anisotropic_filtering_key;

		if (i == 0)
		{
			SetBool(key,SettingsList.anisotropic_filtering_default);
			SaveNewSettings();
			return;
		}

		bool val = GetBool(key);

		val = !val;
		SetBool(key,val);

		SettingsLog.AddLogMsg("anisotropic_filtering = "+GetBool(SettingsList.anisotropic_filtering_key));

		SaveNewSettings();
	}

	public void ChangeResolution(int i)
	{
		string key = SettingsList.resolution_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.resolution_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.resolution_max)
			SetInt(key,SettingsList.resolution_min);
		else if (val < SettingsList.resolution_min)
			SetInt(key,SettingsList.resolution_max);
		else
			SetInt(key,val);

		SettingsLog.AddLogMsg("render_resolution = "+GetInt(SettingsList.resolution_key));

		SaveNewSettings();
	}

	public void ChangeRealtimeShadows(int i)
	{
		string key = SettingsList.realtime_shadows_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.realtime_shadows_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.realtime_shadows_max)
			SetInt(key,SettingsList.realtime_shadows_min);
		else if (val < SettingsList.realtime_shadows_min)
			SetInt(key,SettingsList.realtime_shadows_max);
		else
			SetInt(key,val);

		SettingsLog.AddLogMsg("realtime_shadows = "+GetInt(SettingsList.realtime_shadows_key));

		SaveNewSettings();
	}

	/// <summary>
	/// The mute, volume, HUD color and ammo count methods follow the same patterns but post nothing
	/// to SettingsLog.
	/// </summary>
	public void ChangeMute(int i)
	{
		string key = SettingsList.mute_key;

		if (i == 0)
		{
			SetBool(key,SettingsList.mute_default);
			SaveNewSettings();
			return;
		}

		bool val = GetBool(key);

		val = !val;
		SetBool(key,val);

		SaveNewSettings();
	}

	public void ChangeMasterVolume(int i)
	{
		string key = SettingsList.master_volume_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.master_volume_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.master_volume_max)
			SetInt(key,SettingsList.master_volume_min);
		else if (val < SettingsList.master_volume_min)
			SetInt(key,SettingsList.master_volume_max);
		else
			SetInt(key,val);

		SaveNewSettings();
	}

	public void ChangeMusicVolume(int i)
	{
		string key = SettingsList.music_volume_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.music_volume_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.music_volume_max)
			SetInt(key,SettingsList.music_volume_min);
		else if (val < SettingsList.music_volume_min)
			SetInt(key,SettingsList.music_volume_max);
		else
			SetInt(key,val);

		SaveNewSettings();
	}

	public void ChangeEffectsVolume(int i)
	{
		string key = SettingsList.effects_volume_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.effects_volume_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.effects_volume_max)
			SetInt(key,SettingsList.effects_volume_min);
		else if (val < SettingsList.effects_volume_min)
			SetInt(key,SettingsList.effects_volume_max);
		else
			SetInt(key,val);

		SaveNewSettings();
	}

	/// <summary>
	/// This and the next two toggles are reset in the first-run block; the log line shows the
	/// stored boolean as True or False.
	/// </summary>
	public void ChangeFpsCounter(int i)
	{
		string key = SettingsList.fps_counter_key;

		if (i == 0)
		{
			SetBool(key,SettingsList.fps_counter_default);
			SaveNewSettings();
			return;
		}

		bool val = GetBool(key);

		val = !val;
		SetBool(key,val);

		SettingsLog.AddLogMsg("fps_counter = "+GetBool(SettingsList.fps_counter_key));

		SaveNewSettings();
	}

	public void ChangeLocalTime(int i)
	{
		string key = SettingsList.local_time_key;

		if (i == 0)
		{
			SetBool(key,SettingsList.local_time_default);
			SaveNewSettings();
			return;
		}

		bool val = GetBool(key);

		val = !val;
		SetBool(key,val);

		SettingsLog.AddLogMsg("local_time_ingame = "+GetBool(SettingsList.local_time_key));

		SaveNewSettings();
	}

	public void ChangePlayerIndicators(int i)
	{
		string key = SettingsList.player_indicators_key;

		if (i == 0)
		{
			SetBool(key,SettingsList.player_indicators_default);
			SaveNewSettings();
			return;
		}

		bool val = GetBool(key);

		val = !val;
		SetBool(key,val);

		SettingsLog.AddLogMsg("player_indicators = "+GetBool(SettingsList.player_indicators_key));

		SaveNewSettings();
	}

	/// <summary>
	/// Written once by the second first-run block in Start.
	/// </summary>
	public void ChangeHUDColor(int i)
	{
		string key = SettingsList.hud_color_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.hud_color_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.hud_color_max)
			SetInt(key,SettingsList.hud_color_min);
		else if (val < SettingsList.hud_color_min)
			SetInt(key,SettingsList.hud_color_max);
		else
			SetInt(key,val);

		SaveNewSettings();
	}

	public void ChangeAmmoCountSize(int i)
	{
		string key = SettingsList.ammo_count_size_key;

		if (i == 0)
		{
			SetInt(key,SettingsList.ammo_count_size_default);
			SaveNewSettings();
			return;
		}

		int val = GetInt(key);

		val += i;
		if (val > SettingsList.ammo_count_size_max)
			SetInt(key,SettingsList.ammo_count_size_min);
		else if (val < SettingsList.ammo_count_size_min)
			SetInt(key,SettingsList.ammo_count_size_max);
		else
			SetInt(key,val);

		SaveNewSettings();
	}

	/// <summary>
	/// The null check skips the raise when nothing is subscribed; the value has already been
	/// written either way.
	/// </summary>
	public void SaveNewSettings()
	{
		if (onSaveSettings != null)
			onSaveSettings();
	}

	/// <summary>
	/// Every read and write in this class goes through these wrappers over UPlayerPrefs, except the
	/// screen size in Start, so the store can change in one place.
	/// </summary>
	protected void SetInt(string key, int value)
	{
		UPlayerPrefs.SetInt(key,value);
	}

	protected void SetFloat(string key,float value)
	{
		UPlayerPrefs.SetFloat(key,value);
	}

	protected void SetBool(string key, bool value)
	{
		UPlayerPrefs.SetBool(key,value);
	}

	protected int GetInt(string key)
	{
		return UPlayerPrefs.GetInt(key);
	}

	protected float GetFloat(string key)
	{
		return UPlayerPrefs.GetFloat(key);
	}

	protected bool GetBool(string key)
	{
		return UPlayerPrefs.GetBool(key);
	}
}
