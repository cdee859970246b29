/*
 * Reads quality and audio preferences and pushes them to Unity's QualitySettings, Application,
 * Screen and three AudioMixers on Start and on each settings save. Resolution is scaled from an
 * original size stored under plain PlayerPrefs keys; if either dimension is zero the method
 * returns early, skipping resolution, anti-aliasing, shadow and audio settings. Stored values that
 * match none of the listed cases leave that setting unchanged.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SettingsApplier : MonoBehaviour {

    public AudioMixer main;
    public AudioMixer music;
    public AudioMixer effects;

    void Start()
    {
        ApplyQualitySettings();
    }

    void OnEnable()
    {
        SettingsController.onSaveSettings += ApplyQualitySettings;
    }

    void OnDisable()
    {
        SettingsController.onSaveSettings -= ApplyQualitySettings;
    }

    void ApplyQualitySettings()
    {

        SettingsLog.AddLogMsg("applying_quality_settings");

        int target_fps = UPlayerPrefs.GetInt(SettingsList.target_fps_key);
        int tex_quality = UPlayerPrefs.GetInt(SettingsList.tex_quality_key);
        bool anisotropic = UPlayerPrefs.GetBool(SettingsList.anisotropic_filtering_key);
        int resolution = UPlayerPrefs.GetInt(SettingsList.resolution_key);
        int aa = UPlayerPrefs.GetInt(SettingsList.aa_key);
        int shadows = UPlayerPrefs.GetInt(SettingsList.realtime_shadows_key);


        // Below 60, vsync is off so targetFrameRate governs the pace; at 60 or more, frames sync
        // to every vertical blank.
        if (target_fps < 60)
        {
            QualitySettings.vSyncCount = 0;
        }
        else
        {
            QualitySettings.vSyncCount = 1;
        }
        Application.targetFrameRate = target_fps;


        // masterTextureLimit drops top mip levels: 0 is full size, 1 half, 2 quarter, 3 eighth.
        if(tex_quality == (int)TextureQuality.High)
        {
            QualitySettings.masterTextureLimit = 0;
        }
        else if (tex_quality == (int)TextureQuality.Medium)
        {
            QualitySettings.masterTextureLimit = 1;
        }
        else if (tex_quality == (int)TextureQuality.Low)
        {
            QualitySettings.masterTextureLimit = 2;
        }
        else if (tex_quality == (int)TextureQuality.VeryLow)
        {
            QualitySettings.masterTextureLimit = 3;
        }

        if (anisotropic)
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
        }
        else
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        }

        // Read through PlayerPrefs, unlike the other settings, which use UPlayerPrefs.
        int original_resolution_width = PlayerPrefs.GetInt("screen_width_original");
        int original_resolution_height = PlayerPrefs.GetInt("screen_height_original");

        if (original_resolution_width == 0 || original_resolution_height == 0)
        {
            return;
        }

        // Indexes 4 to 0 scale the original size by 1, 0.75, 0.5, 0.25 and 0.125, always
        // fullscreen; 1920x1080 at index 2 becomes 960x540.
        if (resolution == 4)
        {
            Screen.SetResolution(original_resolution_width, original_resolution_height,true);
        }
        else if (resolution == 3)
        {
            Screen.SetResolution((int)(original_resolution_width * 0.75F), (int)(original_resolution_height * 0.75F), true);
        }
        else if (resolution == 2)
        {
            Screen.SetResolution((int)(original_resolution_width * 0.5F), (int)(original_resolution_height * 0.5F), true);
        }
        else if (resolution == 1)
        {
            Screen.SetResolution((int)(original_resolution_width * 0.25F), (int)(original_resolution_height * 0.25F), true);
        }
        else if (resolution == 0)
        {
            Screen.SetResolution((int)(original_resolution_width * 0.125F), (int)(original_resolution_height * 0.125F), true);
        }


        // Maps the enum to Unity's sample counts 0, 2, 4 or 8.
        if (aa == (int)AntiAliasing.NONE)
        {
            QualitySettings.antiAliasing = 0;
        }
        else if (aa == (int)AntiAliasing.X2)
        {
            QualitySettings.antiAliasing = 2;
        }
        else if (aa == (int)AntiAliasing.X4)
        {
            QualitySettings.antiAliasing = 4;
        }
        else if (aa == (int)AntiAliasing.X8)
        {
            QualitySettings.antiAliasing = 8;
        }

        
        // Only the projection mode is set here: the three lowest levels use CloseFit, MEDIUM and
        // MED_HIGH use StableFit.
        if (shadows == (int)RealtimeShadows.NONE)
        {
            QualitySettings.shadowProjection = ShadowProjection.CloseFit;
        }
        else if (shadows == (int)RealtimeShadows.VERY_LOW)
        {
            QualitySettings.shadowProjection = ShadowProjection.CloseFit;
        }
        else if (shadows == (int)RealtimeShadows.LOW)
        {
            QualitySettings.shadowProjection = ShadowProjection.CloseFit;
        }
        else if (shadows == (int)RealtimeShadows.MEDIUM)
        {
            QualitySettings.shadowProjection = ShadowProjection.StableFit;
        }
        else if (shadows == (int)RealtimeShadows.MED_HIGH)
        {
            QualitySettings.shadowProjection = ShadowProjection.StableFit;
        }


        //AUDIO

        if (UPlayerPrefs.GetBool(SettingsList.mute_key))
        {
            // -80 is the mixer's silence floor in decibels, applied to each mixer's exposed Volume
            // parameter.
            main.SetFloat("Volume", -80F);
            music.SetFloat("Volume", -80F);
            effects.SetFloat("Volume", -80F);
        }
        else
        {
            // Stored integers go unchanged to the mixers as decibel values.
            float main_volume = UPlayerPrefs.GetInt(SettingsList.master_volume_key);
            float music_volume = UPlayerPrefs.GetInt(SettingsList.music_volume_key);
            float effects_volume = UPlayerPrefs.GetInt(SettingsList.effects_volume_key);

            main.SetFloat("Volume", main_volume);
            music.SetFloat("Volume", music_volume);
            effects.SetFloat("Volume", effects_volume);
        }



    }
}
