/*
 * Tests the settings through string commands sent by Run and through UPlayerPrefs, using defaults
 * that each test first asserts. Numeric settings wrap at both ends of their range, and a step of 0
 * resets to the default. Opening the menu settings shows a log of what was applied, and changed
 * settings reach QualitySettings, Screen, the audio mixers and the in-match joystick. Profile
 * names are saved as typed, but rejected or empty names fall back to the default.
 */
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

/// <summary>
/// The settings and their wrap and reset, the settings applied, and the profile name.
/// </summary>
public class SettingsTests : GameTest
{
	[Fact]
	public void SettingsStepWrapResetAndKeepTheLastEightLogLines()
	{
		// These checks fix the starting values, so each later expected value can be traced from
		// them.
		Assert.Equal(5, UPlayerPrefs.GetInt(SettingsList.sensitivity_key));
		Assert.Equal(180, UPlayerPrefs.GetInt(SettingsList.ammo_count_size_key));
		Assert.True(UPlayerPrefs.GetBool(SettingsList.player_indicators_key));

		Run("SettingsController.ChangeSensitivity 1");
		Assert.Equal(6, UPlayerPrefs.GetInt(SettingsList.sensitivity_key));
		// Sensitivity 6 plus 5 gives 11, which wraps to 1. The next step, 1 minus 1, gives 0,
		// which wraps to 10, so the range is 1 to 10.
		Run("SettingsController.ChangeSensitivity 5");
		Assert.Equal(1, UPlayerPrefs.GetInt(SettingsList.sensitivity_key));
		Run("SettingsController.ChangeSensitivity -1");
		Assert.Equal(10, UPlayerPrefs.GetInt(SettingsList.sensitivity_key));
		Run("SettingsController.ChangeFieldOfView -51");
		Assert.Equal(130, UPlayerPrefs.GetInt(SettingsList.field_of_view_key));
		Run("SettingsController.ChangeFieldOfViewScaling -1");
		Assert.False(UPlayerPrefs.GetBool(SettingsList.field_of_view_ads_scaling_key));
		Run("SettingsController.ChangeMusicVolume 21");
		Assert.Equal(-50, UPlayerPrefs.GetInt(SettingsList.music_volume_key));
		// A step of 0 restores the default of 5, not the previous value of 10.
		Run("SettingsController.ChangeSensitivity 0");
		Assert.Equal(5, UPlayerPrefs.GetInt(SettingsList.sensitivity_key));

		Run("MenuUIController.OpenSettings", "wait 0.5");
		const string applied = "applying_quality_settings";
		// The expected log holds exactly eight lines. It contains the field-of-view entries and
		// the reset entry, but none for the earlier sensitivity steps or the music volume, each
		// separated by an applying entry.
		string[] log = { applied, "field_of_view = 130", applied, "field_of_view_scaling = False", applied, applied, "sensitivity_reset", applied };
		Assert.Equal(string.Join("\n", log) + "\n", TextOf("SettingsLog"));

		// The default of 5 plus 2 gives 7. Start is then called, and the value must still be 7.
		Run("SettingsController.ChangeSensitivity 2");
		Start();
		Assert.Equal(7, UPlayerPrefs.GetInt(SettingsList.sensitivity_key));
	}

	[Fact]
	public void ButtonSettingsFollowTheSamePattern()
	{
		Assert.Equal(50, UPlayerPrefs.GetInt(SettingsList.button_opacity_key));
		Assert.Equal(280f, UPlayerPrefs.GetFloat(SettingsList.shoot_button_pos_x_key));
		Assert.Equal(215f, UPlayerPrefs.GetFloat(SettingsList.shoot_button_height_key));

		Run("ButtonSettingsController.ChangeButtonColor -1");
		Assert.Equal(7, UPlayerPrefs.GetInt(SettingsList.button_color_key));
		Run("ButtonSettingsController.ChangeButtonFrame 4");
		Assert.Equal(0, UPlayerPrefs.GetInt(SettingsList.button_frame_key));
		// Opacity 50 plus 51 gives 101, which wraps to 0, so a step past the top lands on zero
		// rather than the minimum used by sensitivity.
		Run("ButtonSettingsController.ChangeButtonOpacity 51");
		Assert.Equal(0, UPlayerPrefs.GetInt(SettingsList.button_opacity_key));
		Run("ButtonSettingsController.ChangeButtonTextVisibility 1");
		Assert.False(UPlayerPrefs.GetBool(SettingsList.show_button_text_key));
		Run("ButtonSettingsController.ChangeButtonOpacity 0");
		Assert.Equal(50, UPlayerPrefs.GetInt(SettingsList.button_opacity_key));

		Run("MenuUIController.OpenSettings", "wait 0.5");
		Assert.Contains("show_button_text = False", TextOf("SettingsLog"));
	}

	[Fact]
	public void SavedSettingsAreApplied()
	{
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.Equal(0, QualitySettings.masterTextureLimit);
		Assert.Equal(1440, Screen.width);

		// All seven commands run before any check, so each assertion below covers the combined
		// state.
		Run("SettingsController.ChangeTargetFps -30", "SettingsController.ChangeTextureQuality -3", "SettingsController.ChangeAnisotropicFiltering 1",
			"SettingsController.ChangeResolution -3", "SettingsController.ChangeAA 3", "SettingsController.ChangeRealtimeShadows 3", "SettingsController.ChangeMasterVolume -10");
		Assert.Equal(30, Application.targetFrameRate);
		// Lowering the target from 60 to 30 fps also turns vSync off.
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(3, QualitySettings.masterTextureLimit);
		Assert.Equal(AnisotropicFiltering.ForceEnable, QualitySettings.anisotropicFiltering);
		// A resolution step of -3 takes the screen width from 1440 to 240.
		Assert.Equal(240, Screen.width);
		Assert.Equal(8, QualitySettings.antiAliasing);
		Assert.Equal(ShadowProjection.StableFit, QualitySettings.shadowProjection);

		SettingsApplier applier = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<SettingsApplier>();
		float volume;
		applier.main.GetFloat("Volume", out volume);
		// The master volume step writes straight into the main mixer's Volume parameter as -10.
		Assert.Equal(-10f, volume);
		Run("SettingsController.ChangeMute 1");
		applier.music.GetFloat("Volume", out volume);
		// Muting drives the music mixer's Volume to -80.
		Assert.Equal(-80f, volume);
	}

	[Fact]
	public void JoystickFollowsTheSettingsInAMap()
	{
		ToMatch();
		CNJoystick joystick = GameObject.Find("Joystick").GetComponent<CNJoystick>();
		Assert.True(joystick.SnapsToFinger);
		Assert.Equal(1.5f, joystick.DragRadius, 3);
		Assert.False(joystick.BaseTransform.gameObject.activeSelf);

		Run("SettingsController.ChangeStaticJoystick 1", "SettingsController.ChangeJoystickSize 5");
		Assert.False(joystick.SnapsToFinger);
		Assert.True(joystick.BaseTransform.gameObject.activeSelf);
		// A joystick size step of 5 gives a stick scale of 2 and moves the now-visible base to y =
		// -2.5.
		Assert.Equal(new Vector3(0f, -2.5f, 0f), joystick.BaseTransform.localPosition);
		Assert.Equal(2f, joystick.StickTransform.localScale.x);

		Run("WorldUIInputController.OpenSettings");
		// Opening settings during a match disables joystick input.
		Assert.False(joystick.canUse);
	}

	[Fact]
	public void ProfileNameIsSavedAndForbiddenOrEmptyOnesBecomeTheDefault()
	{
		Assert.Equal("ROBOTSPLAYER", UPlayerPrefs.GetString(ProfileList.name_key));
		SkipTutorial();
		Run("click ProfileButton", "wait 0.5", "type NameInput Alice");
		Assert.Equal("Alice", UPlayerPrefs.GetString(ProfileList.name_key));

		// A rejected name resets both the saved value and the input field to the default.
		Run("type NameInput xXSwaLL0wXx");
		Assert.Equal("ROBOTSPLAYER", UPlayerPrefs.GetString(ProfileList.name_key));
		Assert.Equal("ROBOTSPLAYER", Find<UnityEngine.UI.InputField>("NameInput").text);
		// Typing with no text counts as empty, so the saved name returns to the default.
		Run("type NameInput Bob", "type NameInput");
		Assert.Equal("ROBOTSPLAYER", UPlayerPrefs.GetString(ProfileList.name_key));

		Run("type NameInput Bob", "click ProfileBackButton", "wait 3.1");
		Assert.StartsWith("Welcome, Bob!", TextOf("Welcome"));
	}
}
