/*
 * Holds the settings catalogue as static fields. Each setting has a string key; numeric ones also
 * carry a minimum, maximum and default, and toggles carry only a default. Button positions and
 * sizes use two keys each, one per axis, with a single Vector2 default. The settingsInfo array
 * holds help text for the user-facing settings.
 */
using UnityEngine;

public class SettingsList {

    /// <summary>
    /// Sensitivity runs from 1 to 10 with 5 as default; the aiming variant below uses the same
    /// range but starts lower, at 3.
    /// </summary>
    public static string sensitivity_key = "sensitivity";
    public static int sensitivity_min = 1;
    public static int sensitivity_max = 10;
    public static int sensitivity_default = 5;

    public static string sensitivity_aiming_key = "sensitivity_aiming";
    public static int sensitivity_aiming_min = 1;
    public static int sensitivity_aiming_max = 10;
    public static int sensitivity_aiming_default = 3;

    public static string joystick_size_key = "joystick_size";
    /// <summary>
    /// Joystick size is the only joystick value whose range reaches 0; drag length starts at 1.
    /// </summary>
    public static int joystick_size_min = 0;
    public static int joystick_size_max = 10;
    public static int joystick_size_default = 5;

    public static string joystick_drag_length_key = "joystick_drag_length";
    public static int joystick_drag_length_min = 1;
    public static int joystick_drag_length_max = 10;
    public static int joystick_drag_length_default = 5;

    public static string joystick_static_key = "joystick_static";
    public static bool joystick_static_default = false;

    /// <summary>
    /// Each on-screen button position is stored under two separate keys, one for x and one for y,
    /// so reading or writing a position touches both. The Vector2 default supplies both axes at
    /// once; for example, the shoot button starts at (280, -92.5).
    /// </summary>
    public static string shoot_button_pos_x_key = "shoot_button_pos_x";
    public static string shoot_button_pos_y_key = "shoot_button_pos_y";
    public static Vector2 shoot_button_pos_default = new Vector2(280f, -92.5f); 

    public static string reload_button_pos_x_key = "reload_button_pos_x";
    public static string reload_button_pos_y_key = "reload_button_pos_y";
    public static Vector2 reload_button_pos_default = new Vector2(550f, -45f); 

    public static string aim_button_pos_x_key = "aim_button_pos_x";
    public static string aim_button_pos_y_key = "aim_button_pos_y";
    public static Vector2 aim_button_pos_default = new Vector2(550f, -150f); 

    public static string switch_button_pos_x_key = "switch_button_pos_x";
    public static string switch_button_pos_y_key = "switch_button_pos_y";
    public static Vector2 switch_button_pos_default = new Vector2(550f, 60f); 

    public static string melee_button_pos_x_key = "melee_button_pos_x";
    public static string melee_button_pos_y_key = "melee_button_pos_y";
    public static Vector2 melee_button_pos_default = new Vector2(280f, 65f); 

    /// <summary>
    /// Sizes follow the same pattern, with width and height under separate keys. Every size default
    /// lies within the shared 80 to 600 bounds declared below; the melee button's 350 by 90 is one
    /// example.
    /// </summary>
    public static string shoot_button_width_key = "shoot_button_width";
    public static string shoot_button_height_key = "shoot_button_height";
    public static Vector2 shoot_button_size_default = new Vector2(350f, 215f);

    public static string reload_button_width_key = "reload_button_width";
    public static string reload_button_height_key = "reload_button_height";
    public static Vector2 reload_button_size_default = new Vector2(180f, 100f);

    public static string aim_button_width_key = "aim_button_width";
    public static string aim_button_height_key = "aim_button_height";
    public static Vector2 aim_button_size_default = new Vector2(180f, 100f);

    public static string switch_button_width_key = "switch_button_width";
    public static string switch_button_height_key = "switch_button_height";
    public static Vector2 switch_button_size_default = new Vector2(180f, 100f);

    public static string melee_button_width_key = "melee_button_width";
    public static string melee_button_height_key = "melee_button_height";
    public static Vector2 melee_button_size_default = new Vector2(350f, 90f);

    /// <summary>
    /// These bounds are shared by all five buttons rather than set per button, and they are the
    /// same for width and height.
    /// </summary>
    public static int buttons_max_width = 600;
    public static int buttons_min_width = 80;
    public static int buttons_max_height = 600;
    public static int buttons_min_height = 80;

    public static string show_button_text_key = "show_button_text";
    public static bool show_button_text_default = true;

    public static string button_frame_key = "button_frame";
    public static int button_frame_min = 0;
    public static int button_frame_max = 3;
    public static int button_frame_default = 0;

    /// <summary>
    /// button_color is an index into button_colors. With min 0 and max 7 it covers exactly the
    /// eight entries, so the default 0 selects white and 7 selects yellow.
    /// </summary>
    public static string button_color_key = "button_color";
    public static int button_color_min = 0;
    public static int button_color_max = 7;
    public static int button_color_default = 0;
    public static Color[] button_colors = new Color[8] { Color.white, Color.black, Color.red, Color.green, Color.blue, Color.cyan, Color.magenta, Color.yellow };

    /// <summary>
    /// Opacity runs from 0 to 100 and starts halfway, at 50.
    /// </summary>
    public static string button_opacity_key = "button_opacity";
    public static int button_opacity_min = 0;
    public static int button_opacity_max = 100;
    public static int button_opacity_default = 50;

    /// <summary>
    /// Field of view is in degrees according to its help text, ranging from 20 to 130 with 70 as
    /// default.
    /// </summary>
    public static string field_of_view_key = "field_of_view";
    public static int field_of_view_min = 20;
    public static int field_of_view_max = 130;
    public static int field_of_view_default = 70;

    public static string field_of_view_ads_scaling_key = "field_of_view_ads_scaling";
    public static bool field_of_view_ads_scaling_default = true;

    /// <summary>
    /// Texture quality runs from 1 to 4 and defaults to its top value, 4. Its key field is named
    /// tex_quality_key, while its bounds use the texture_quality prefix.
    /// </summary>
    public static string tex_quality_key = "texture_quality";
    public static int texture_quality_min = 1;
    public static int texture_quality_max = 4;
    public static int texture_quality_default = 4;

    /// <summary>
    /// Target fps ranges from 15 to 60 and defaults to the maximum.
    /// </summary>
    public static string target_fps_key = "target_fps";
    public static int target_fps_min = 15;
    public static int target_fps_max = 60;
    public static int target_fps_default = 60;

    public static string anisotropic_filtering_key = "anisotropic_filtering";
    public static bool anisotropic_filtering_default = false;

    /// <summary>
    /// Resolution, anti-aliasing and realtime shadows are stored as small integer levels (0 to 4, 0
    /// to 3 and 0 to 4). Resolution defaults to level 3; the other two default to 0.
    /// </summary>
    public static string resolution_key = "render_resolution";
    public static int resolution_min = 0;
    public static int resolution_max = 4;
    public static int resolution_default = 3;

    public static string aa_key = "anti_aliasing";
    public static int aa_min = 0;
    public static int aa_max = 3;
    public static int aa_default = 0;

    public static string realtime_shadows_key = "realtime_shadows";
    public static int realtime_shadows_min = 0;
    public static int realtime_shadows_max = 4;
    public static int realtime_shadows_default = 0;

    public static string mute_key = "mute";
    public static bool mute_default = false;

    /// <summary>
    /// The three volume settings share the range -50 to 20 with 0 as default, so the default sits
    /// near the top of the range rather than in the middle.
    /// </summary>
    public static string master_volume_key = "master_volume";
    public static int master_volume_min = -50;
    public static int master_volume_max = 20;
    public static int master_volume_default = 0;

    public static string music_volume_key = "music_volume";
    public static int music_volume_min = -50;
    public static int music_volume_max = 20;
    public static int music_volume_default = 0;

    public static string effects_volume_key = "effects_volume";
    public static int effects_volume_min = -50;
    public static int effects_volume_max = 20;
    public static int effects_volume_default = 0;

    public static string fps_counter_key = "fps_counter";
    public static bool fps_counter_default = false;

    public static string local_time_key = "local_time";
    public static bool local_time_default = false;

    public static string player_indicators_key = "player_indicators";
    public static bool player_indicators_default = true;

    /// <summary>
    /// Unlike most groups, hud_color and ammo_count_size declare their default before min and max.
    /// HUD color runs from 0 to 8. Ammo counter size runs from 0 to 300 with 180 as default, and
    /// its help text says 0 turns the counter off.
    /// </summary>
    public static string hud_color_key = "hud_color";
    public static int hud_color_default = 0;
    public static int hud_color_min = 0;
    public static int hud_color_max = 8;

    public static string ammo_count_size_key = "ammo_count_size";
    public static int ammo_count_size_default = 180;
    public static int ammo_count_size_min = 0;
    public static int ammo_count_size_max = 300;

    /// <summary>
    /// Twenty-two help strings: sensitivity, aiming sensitivity, the three joystick options, field
    /// of view, graphics, audio, then HUD options. There are no entries for button positions,
    /// sizes, frame, color, opacity or button text, so an index into this array does not follow the
    /// field order above.
    /// </summary>
    public static string[] settingsInfo = new string[] { 
     "The sensitivity used when looking around.", 
     "The sensitivity used when looking around while aiming down the sight.",   
     "The size of the joystick.",
     "How far you can drag the joystick, can also be seen as the joystick's sensitivity.",
     "Should the joystick be in the same place and always be visible?",
     "The main camera's field of view in degrees. Higher field of view means greater visibility and more to render, which may decrease performance.\n(Targets: GPU)",
     "Should the field of view get lower (zoom) when aiming down the sight?",
     "Lower texture quality means less memory used, setting it to lower than medium will have minimal impact on memory usage.\n(Targets: Memory)",
     "How many frames per second should the game target? May not work on some devices.\n(Targets: CPU, GPU)",
     "Improves the texture quality from certain viewing angles but decreases performance.\n(Targets: GPU)",
     "The resolution which the game will be rendered at based on your device's native resolution. Lowering resolution will greatly increase performance and battery life.\n(Targets: GPU)",
     "Multisample anti-aliasing. Reduces edge jagginess but is also very expensive.\n(Targets: GPU)",
     "Displays realtime shadows on robots and weapons, but is very expensive to render.\n(Targets: GPU)",
     "Turn on/off all sounds.",
     "Affects all sounds.",
     "Affects music in the menu and ambient sounds in-game.",
     "Affects all sound effects, both in the menu and in-game.",
     "A performance counter which displays current frames per second as well as the current render time for each frame in milliseconds.",
     "A digital clock which shows the device's (your local) time. Useful if you have a time to keep!",
     "Show where other players are in-game.\n(Targets: CPU)",
     "Changes the color of certain HUD elements such as crosshair, ammo counter and score.",
     "Changes the size of the ammo counter. Measured in points. Set to 0 to disable the ammo counter.",
    };
}
