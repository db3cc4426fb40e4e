// The settings screens, built into the two "Settings Screen" objects (under the main menu and under
// the flight overlay): an overview with a button per page, and the video, gameplay, audio and
// reset-save pages with the controls their setting components need. MenuBack on a page returns to
// the overview (BackToSettingsOverlay), on the overlay's overview to the overlay (BackToBaseOverlay).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class FlightScene
{
    /// <summary>Fills screen; back leaves the overview (menu: its MenuManager, else the flight overlay).</summary>
    static void BuildSettings(GameObject screen, UnityAction back)
    {
        Transform t = screen.transform;
        SettingController controller = screen.AddComponent<SettingController>();
        Label(t, "Settings Header", "SETTINGS", 960, 880, 36);

        // Built before the pages: the overview's MenuBack handler then runs ahead of the pages' in a
        // frame, so one press takes one step back.
        GameObject overview = Obj("Overview", t);
        // MenuBack on the overview goes back to the flight overlay; in the main menu its Back button does.
        if (screen.GetComponentInParent<OverlayManager>() != null) overview.AddComponent<BackToBaseOverlay>();
        Button video = MakeButton(overview.transform, "Video", "VIDEO", 700, controller.ToVideoSettings);
        MakeButton(overview.transform, "Gameplay", "GAMEPLAY", 600, controller.ToGameplaySettings);
        MakeButton(overview.transform, "Audio", "AUDIO", 500, controller.ToAudioSettings);
        MakeButton(overview.transform, "Reset Save", "RESET SAVE GAME", 400, controller.ToResetSavegame);
        MakeButton(overview.transform, "Back", "BACK", 250, back);
        Add<SelectButtonOnEnable>(overview, "firstButton", video.GetComponent<UnderlineOnSelect>());

        GameObject videoPage = Page(t, "Video Settings", controller);
        GameObject resolution = Control<Dropdown>(videoPage, "Resolution", "RESOLUTION", 760, typeof(ResolutionSetting));
        Add<DropDownSafetyCheck>(resolution, "firstSelected", resolution);
        Control<Toggle>(videoPage, "Fullscreen", "FULLSCREEN", 700, typeof(FullscreenSettings));
        // AntialiasingSetting maps items 0-3 to 0, 2, 4 and 8 samples.
        Options(Control<Dropdown>(videoPage, "Anti Aliasing", "ANTI-ALIASING", 640, typeof(AntialiasingSetting), typeof(DropDownSafetyCheck)),
            "OFF", "2X", "4X", "8X");
        // Items in ShadowResolution order.
        Options(Control<Dropdown>(videoPage, "Shadow Quality", "SHADOW QUALITY", 580, typeof(ShadowQualitySettings), typeof(DropDownSafetyCheck)),
            Enum.GetNames(typeof(ShadowResolution)));
        // 0..1 is 0..200 units of shadow distance; the brightness slider spans its parameter's range.
        Control<Slider>(videoPage, "Shadow Distance", "SHADOW DISTANCE", 520, typeof(ShadowDistanceSettings));
        Control<Toggle>(videoPage, "Motion Blur", "MOTION BLUR", 460, typeof(MotionBlurSetting));
        Control<Toggle>(videoPage, "Post Processing", "POST PROCESSING", 400, typeof(PostProcessingSetting));
        Settings.ParamterInformationFloat ambient = root.Find("SettingsManager").GetComponent<Settings>().floatParamteres[0];
        Range(Control<Slider>(videoPage, "Brightness", "BRIGHTNESS", 340, typeof(BrightnessSetting)), ambient.min, ambient.max);

        // Sensitivity and volume sliders count in whole steps of 1/25: 25 is a stored 1.
        GameObject gameplayPage = Page(t, "Gameplay Settings", controller);
        GameObject invertX = Control<Toggle>(gameplayPage, "Invert X", "INVERT X AXIS", 700, typeof(AxisInvertionSetting));
        Set(invertX.GetComponent<AxisInvertionSetting>(), "axis", AxisInvertionSetting.Axis.XAxis);
        Set(Control<Toggle>(gameplayPage, "Invert Y", "INVERT Y AXIS", 640, typeof(AxisInvertionSetting)).GetComponent<AxisInvertionSetting>(),
            "axis", AxisInvertionSetting.Axis.YAxis);
        Set(Range(Control<Slider>(gameplayPage, "X Sensitivity", "X SENSITIVITY", 580, typeof(AxisSensitivitySetting)), 1f, 25f, true)
            .GetComponent<AxisSensitivitySetting>(), "axis", AxisSensitivitySetting.Axis.XAxis);
        Set(Range(Control<Slider>(gameplayPage, "Y Sensitivity", "Y SENSITIVITY", 520, typeof(AxisSensitivitySetting)), 1f, 25f, true)
            .GetComponent<AxisSensitivitySetting>(), "axis", AxisSensitivitySetting.Axis.YAxis);
        Control<Toggle>(gameplayPage, "Zen Mode", "ZEN MODE", 460, typeof(ZenModeSetting));
        Control<Toggle>(gameplayPage, "Show Current Score", "SHOW CURRENT SCORE", 400, typeof(ShowCurrentScoreSetting));
        Add<SelectButtonOnEnable>(gameplayPage, "firstButton", invertX.GetComponent<UnderlineOnSelect>());

        GameObject audioPage = Page(t, "Audio Settings", controller);
        GameObject first = null;
        float y = 700;
        foreach (VolumeSetting.Channel channel in Enum.GetValues(typeof(VolumeSetting.Channel)))
        {
            GameObject volume = Range(Control<Slider>(audioPage, channel + " Volume", channel.ToString().ToUpperInvariant() + " VOLUME", y, typeof(VolumeSetting)), 0f, 25f, true);
            Set(volume.GetComponent<VolumeSetting>(), "channel", channel);
            first = first ?? volume;
            y -= 60;
        }
        Add<SelectButtonOnEnable>(audioPage, "firstButton", first.GetComponent<UnderlineOnSelect>());

        GameObject resetPage = Page(t, "Reset Save Game", controller);
        Label(resetPage.transform, "Question", "RESET YOUR SAVE GAME?", 960, 600);
        MakeButton(resetPage.transform, "Yes", "YES", 500, () => { GlobalGameManager.ResetPlayerSavegame(); controller.BackToBaseSettings(); });
        Button keep = MakeButton(resetPage.transform, "No", "NO", 400, controller.BackToBaseSettings);
        Add<SelectButtonOnEnable>(resetPage, "firstButton", keep.GetComponent<UnderlineOnSelect>());

        Set(controller, "settingOverview", overview, "videoSettings", videoPage, "gameplaySettings", gameplayPage,
            "audioSettings", audioPage, "resetSavegame", resetPage);
    }

    /// <summary>A hidden settings page; MenuBack on it returns to the overview.</summary>
    static GameObject Page(Transform screen, string name, SettingController controller)
    {
        GameObject page = Obj(name, screen);
        Add<BackToSettingsOverlay>(page, "settings", controller);
        page.SetActive(false);
        return page;
    }

    /// <summary>A Toggle, Slider or Dropdown with its label, underline while selected, and setting components.</summary>
    static GameObject Control<T>(GameObject page, string name, string label, float y, params Type[] settings) where T : Selectable
    {
        GameObject go = Obj(name, page.transform, typeof(T), typeof(UIButtonSoundHandler));
        go.transform.localPosition = V(960, y, 0);
        Label(go.transform, "Label", label, -300, 0);
        GameObject line = Obj("Underline", go.transform, typeof(Image));
        line.transform.localPosition = V(0, -20, 0);
        Add<UnderlineOnSelect>(go, "lineObject", line, "disableOnSubmit", false);
        foreach (Type setting in settings) go.AddComponent(setting);
        return go;
    }

    static GameObject Range(GameObject slider, float min, float max, bool wholeNumbers = false)
    {
        Slider s = slider.GetComponent<Slider>();
        s.wholeNumbers = wholeNumbers;
        s.minValue = min;
        s.maxValue = max;
        return slider;
    }

    static void Options(GameObject dropdown, params string[] items)
    {
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        foreach (string item in items) options.Add(new Dropdown.OptionData { text = item });
        dropdown.GetComponent<Dropdown>().options = options;
    }

    /// <summary>The typed command `set VALUE`: a user's change of the selected Toggle (true/false), Slider (number) or Dropdown (item index).</summary>
    public static string SetSelected(string value)
    {
        GameObject selected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        if (selected == null) return "Nothing is selected";
        if (selected.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
        else if (selected.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        else if (selected.GetComponent<Dropdown>() is Dropdown dropdown) dropdown.value = int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        else return "The selected object is no toggle, slider or dropdown";
        Program.Frames(1);
        return null;
    }

    /// <summary>The typed command `settings`: the page shown and what each setting has changed, on one line.</summary>
    public static string SettingsState()
    {
        SettingController controller = UnityEngine.Object.FindObjectOfType<SettingController>();
        string page = "none";
        if (controller != null)
            foreach (string field in new[] { "settingOverview", "videoSettings", "gameplaySettings", "audioSettings", "resetSavegame" })
                if (Get<GameObject>(controller, field).activeSelf) page = page == "none" ? Get<GameObject>(controller, field).name : page + ", " + Get<GameObject>(controller, field).name;
        Camera cam = Camera.main;
        float ambient;
        Color.RGBToHSV(RenderSettings.ambientLight, out _, out _, out ambient);
        AudioManager_02 audio = AudioManager_02.Singleton;
        float Mixer(UnityEngine.Audio.AudioMixer mixer, string name) { mixer.GetFloat(name, out float v); return v; }
        UnityEngine.Audio.AudioMixer wind = Get<UnityEngine.Audio.AudioMixer>(audio, "windMixer");
        SettingsManager s = SettingsManager.Singleton;
        return string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "settings page {0} | screen {1} x {2} fullscreen {3} | anti-aliasing {4} | shadows {5} distance {6} | motion blur {7} bloom {8} | ambient {9:0.##} | " +
            "input x {10:0.##} y {11:0.##} | zen {12} score canvas {13} | current score {14} | mixers dB master {15:0.#} menu buttons {16:0.#} menu {17:0.#} wind {18:0.#} | one-shot volume score {19:0.##} effects {20:0.##}",
            page, Screen.width, Screen.height, Screen.fullScreen, QualitySettings.antiAliasing, QualitySettings.shadowResolution, QualitySettings.shadowDistance,
            cam.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled, cam.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled,
            ambient, SettingsManager.xAxisSensibility * (SettingsManager.xAxisInverted ? -1 : 1), SettingsManager.yAxisSensibility * (SettingsManager.yAxisInverted ? -1 : 1),
            LocalGameManager.Singleton.ZenModus, UIManager.Singleton.GetComponent<Canvas>().enabled, UIManager.Singleton.currentScore.gameObject.activeSelf,
            Mixer(audio.masterMixer, "masterVolume"), Mixer(audio.masterMixer, "menuButtonMixerVolume"), Mixer(audio.masterMixer, "menuMixerVolume"), Mixer(wind, "volume"),
            s.GetScoringVolume(), s.GetEffectsVolume());
    }
}
