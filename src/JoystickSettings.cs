/*
 * Applies stored joystick preferences to the CNJoystick on the same object at start and whenever
 * settings are saved, and blocks stick input while the settings menu is open. Static mode pins
 * base and stick at a fixed spot and keeps them visible; otherwise both hide and appear where the
 * finger lands.
 */
using UnityEngine;

[RequireComponent(typeof(CNJoystick))]
public class JoystickSettings : MonoBehaviour {

    protected CNJoystick joystick;
    /// <summary>
    /// Local position used for both base and stick in static mode.
    /// </summary>
    protected Vector3 staticJoystickPos = new Vector3(0,-2.5F,0);

	// Use this for initialization
	void Start () {
        joystick = GetComponent<CNJoystick>();
        ApplyJoystickSettings();
	}

    void OnEnable()
    {
        SettingsController.onSaveSettings += ApplyJoystickSettings;
        SettingsMenuController.onEnableSettingsMenu += SettingsEnabled;
    }

    void OnDisable()
    {
        SettingsController.onSaveSettings -= ApplyJoystickSettings;
        SettingsMenuController.onEnableSettingsMenu -= SettingsEnabled;
    }
	
    void SettingsEnabled(bool enabled)
    {
        // Input is refused while the menu is shown and restored when it closes.
        joystick.canUse = !enabled;
    }

    void ApplyJoystickSettings()
    {
        int joystick_size = UPlayerPrefs.GetInt(SettingsList.joystick_size_key);
        int joystick_drag_length = UPlayerPrefs.GetInt(SettingsList.joystick_drag_length_key);
        bool joystick_static = UPlayerPrefs.GetBool(SettingsList.joystick_static_key);

        if (joystick_static)
        {
            joystick.SnapsToFinger = false;
            joystick.IsHiddenIfNotTweaking = false;
            joystick.StickTransform.localPosition = staticJoystickPos;
            joystick.BaseTransform.localPosition = staticJoystickPos;
            joystick.BaseTransform.gameObject.SetActive(true);
            joystick.StickTransform.gameObject.SetActive(true);
        }
        else
        {
            joystick.SnapsToFinger = true;
            joystick.IsHiddenIfNotTweaking = true;
            joystick.StickTransform.gameObject.SetActive(false);
            joystick.BaseTransform.gameObject.SetActive(false);
        }
        // A stored drag length of 10 gives a radius of about 3.
        joystick.DragRadius = joystick_drag_length / 3.333333F;

        // A stored size of 5 gives scale 1, and 10 gives scale 2.
        float newScale = joystick_size / 5F;
        joystick.BaseTransform.localScale = new Vector3(newScale, newScale, newScale);
        joystick.StickTransform.localScale = new Vector3(newScale, newScale, newScale);
    }
}
