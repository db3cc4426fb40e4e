/*
 * Opens the settings pages in the scene and checks that each control changes its engine or
 * SettingsManager value, and that reopening a page shows the stored value without changing it.
 * xUnit makes a new instance for each test, so the readonly fields take the static settings before
 * each test and Dispose writes them back afterwards. Page reads the text of the "settings"
 * command. Control finds only active objects, so it sees the page that is open. Reopen steps back
 * with MenuBack and opens the named page again, so the test checks what the controls show when
 * rebuilt from the stored values.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The settings screens of the host's scene, and the rules of the setting components.</summary>
public class SettingsTests : IDisposable
{
    // Static state that the settings change, restored after each test.
    readonly bool xInverted = SettingsManager.xAxisInverted, yInverted = SettingsManager.yAxisInverted;
    readonly float xSensibility = SettingsManager.xAxisSensibility, ySensibility = SettingsManager.yAxisSensibility;
    readonly bool zen = SettingsManager.zenMode, showScore = SettingsManager.showCurrentScore, fullScreen = Screen.fullScreen;
    readonly Resolution resolution = Screen.currentResolution;
    readonly int antiAliasing = QualitySettings.antiAliasing;
    readonly float shadowDistance = QualitySettings.shadowDistance;
    readonly ShadowResolution shadowResolution = QualitySettings.shadowResolution;
    readonly Color ambient = RenderSettings.ambientLight;

    public void Dispose()
    {
        SettingsManager.xAxisInverted = xInverted; SettingsManager.yAxisInverted = yInverted;
        SettingsManager.xAxisSensibility = xSensibility; SettingsManager.yAxisSensibility = ySensibility;
        SettingsManager.zenMode = zen; SettingsManager.showCurrentScore = showScore;
        Screen.fullScreen = fullScreen; Screen.currentResolution = resolution;
        QualitySettings.antiAliasing = antiAliasing; QualitySettings.shadowDistance = shadowDistance;
        QualitySettings.shadowResolution = shadowResolution;
        RenderSettings.ambientLight = ambient;
    }

    /// <summary>
    /// Keeps the part before the first " | " and cuts the "settings page " prefix, giving for
    /// example "Video Settings", "Overview" or "none".
    /// </summary>
    static string Page { get { return Scene.Run("settings").Split(" | ")[0].Substring("settings page ".Length); } }

    static T Control<T>(string name) where T : Component
    {
        // First throws if no active object has the name, so a missing control fails the test at
        // this point.
        return Engine.AllGameObjects().First(g => g.name == name && g.activeInHierarchy).GetComponent<T>();
    }

    /// <summary>Opens a settings page from the main menu.</summary>
    static void OpenFromMenu(string page) { Scene.Run("select Settings", "press Submit", "select " + page, "press Submit"); }

    static void Reopen(string page) { Scene.Run("press MenuBack", "select " + page, "press Submit"); }

    [Fact]
    public void AUsersChangeOnEachPageTakesEffect_AndResetLeavesAFreshSave()
    {
        Scene.Load();
        OpenFromMenu("Video");
        Assert.Equal("Video Settings", Page);
        // Resolution item 0 gives a width of 1280, and anti-aliasing item 3 gives 8 samples.
        Scene.Run("select Resolution", "set 0", "select Anti Aliasing", "set 3", "select Motion Blur", "press Submit");
        Assert.Equal(1280, Screen.width);
        Assert.Equal(8, QualitySettings.antiAliasing);
        Assert.False(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled);

        Scene.Run("press MenuBack", "select Gameplay", "press Submit", "select Zen Mode", "press Submit",
            "press MenuBack", "select Audio", "press Submit", "select Effects Volume", "set 10", "select Master Volume", "set 5");
        Assert.True(Scene.Game.ZenModus);
        // Zen mode turns off the UI canvas.
        Assert.False(UIManager.Singleton.GetComponent<Canvas>().enabled);
        Assert.Equal(-64f, Mixer("masterVolume"), 3);

        GlobalGameManager.currentSaveGame.highscore = 5000;
        GlobalGameManager.Save();
        // After Reset Save and Yes, the menu is back on Overview and the file holds a fresh save
        // with highscore 0.
        Scene.Run("press MenuBack", "select Reset Save", "press Submit", "select Yes", "press Submit");
        Assert.Equal("Overview", Page);
        Assert.Equal(0, Scene.SavedGame().highscore);

        Scene.Run("select Back", "press Submit");
        Assert.Equal("none", Page);
        Assert.Equal("Main Menu \"MAIN MENU\"", Scene.Overlay);
        Scene.Play();
        AudioSource oneShots = Engine.AllGameObjects().First(g => g.name == "OneShot Audio").GetComponent<AudioSource>();
        Assert.Equal("resetPlayer", oneShots.lastOneShot.name);
        // The effects volume of 10 gives 10 / 25 = 0.4 on the resetPlayer one-shot.
        Assert.Equal(0.4f, oneShots.lastOneShotVolume, 5);
    }

    static float Mixer(string name)
    {
        // The returned bool is ignored; a missing parameter would leave value at 0.
        AudioManager_02.Singleton.masterMixer.GetFloat(name, out float value);
        return value;
    }

    /// <summary>The listeners on a control's onValueChanged, as the stand-in's event lists them.</summary>
    static int Listeners(Selectable control)
    {
        object changed = control.GetType().GetProperty("onValueChanged").GetValue(control);
        // Counts the entries in the event's non-public "calls" collection.
        return ((System.Collections.ICollection)changed.GetType().GetField("calls", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(changed)).Count;
    }

    [Fact]
    public void APageSwitchShowsThatPageAlone_AndMenuBackStepsBackToTheOverlay()
    {
        Scene.Load();
        Scene.Play();
        Scene.Run("press LoadMenu", "frames 2", "select Settings", "press Submit");
        Assert.Equal("Overview", Page);
        foreach (string page in new[] { "Video", "Gameplay", "Audio", "Reset Save" })
        {
            Scene.Run("select " + page, "press Submit");
            // A comma in the page text would mean more than one page is shown.
            Assert.DoesNotContain(",", Page);
            Assert.NotEqual("Overview", Page);
            Scene.Run("press MenuBack");
            Assert.Equal("Overview", Page);
        }
        // Opened again, each control of a page still holds the one listener of its setting.
        foreach (string page in new[] { "Video", "Gameplay", "Audio" })
        {
            Scene.Run("select " + page, "press Submit");
            Selectable[] controls = Engine.AllGameObjects().First(g => g.name == Page && g.activeInHierarchy)
                .GetComponentsInChildren<Selectable>().Where(c => !(c is Button)).ToArray();
            Assert.NotEmpty(controls);
            // Reopening must not add listeners: each control still has exactly one.
            Assert.All(controls, c => Assert.Equal(1, Listeners(c)));
            Scene.Run("press MenuBack");
        }
        // MenuBack from Overview closes the settings and leaves the run paused.
        Scene.Run("press MenuBack");
        Assert.Equal("none", Page);
        Assert.Equal("Flight Overlay \"PAUSED\"", Scene.Overlay);
        Assert.Equal(LocalGameManager.PlayerState.Paused, Scene.Game.playerState);
    }

    [Fact]
    public void AntiAliasingItemsMapToSampleCountsBothWays()
    {
        Scene.Load();
        OpenFromMenu("Video");
        int[] samples = { 0, 2, 4, 8 };
        for (int item = 3; item >= 0; item--)
        {
            Scene.Run("select Anti Aliasing", "set " + item);
            // Items 0 to 3 map to 0, 2, 4 and 8 samples.
            Assert.Equal(samples[item], QualitySettings.antiAliasing);
        }
        for (int item = 0; item < 4; item++)
        {
            QualitySettings.antiAliasing = samples[item];
            Reopen("Video");
            Assert.Equal(item, Control<Dropdown>("Anti Aliasing").value);
            // Reopening with a stored sample count selects its item and leaves the count
            // unchanged.
            Assert.Equal(samples[item], QualitySettings.antiAliasing);
        }
    }

    [Fact]
    public void VolumeAndSensitivitySlidersStoreOneTwentyFifth_AndShowItAgainUnchanged()
    {
        Scene.Load();
        OpenFromMenu("Audio");
        for (int value = 0; value <= 25; value++)
        {
            Scene.Run("select Wind Volume", "set " + value);
            // A slider step is 1 / 25, so 10 gives a volume of 0.4.
            Assert.Equal(value / 25f, SettingsManager.Singleton.GetWindVolume());
            Reopen("Audio");
            Assert.Equal(value, Control<Slider>("Wind Volume").value);
            Assert.Equal(value / 25f, SettingsManager.Singleton.GetWindVolume());
        }
        Scene.Run("press MenuBack", "select Gameplay", "press Submit");
        for (int value = 1; value <= 25; value++)
        {
            Scene.Run("select Y Sensitivity", "set " + value);
            // Sensitivity uses the same scale, since 0.04 is 1 / 25: 12 gives 0.48.
            Assert.Equal(value * 0.04f, SettingsManager.yAxisSensibility);
            Reopen("Gameplay");
            Assert.Equal(value, Control<Slider>("Y Sensitivity").value);
            Assert.Equal(value * 0.04f, SettingsManager.yAxisSensibility);
        }
    }

    [Fact]
    public void ShadowDistanceIsTwoHundredTimesTheSlider_AndAStoredDistanceIsShownWithoutChange()
    {
        Scene.Load();
        OpenFromMenu("Video");
        Scene.Run("select Shadow Distance", "set 0.3");
        // 0.3 × 200 = 60.
        Assert.Equal(60f, QualitySettings.shadowDistance);
        for (int distance = 0; distance <= 200; distance++)
        {
            QualitySettings.shadowDistance = distance;
            Reopen("Video");
            // Every whole distance from 0 to 200 comes back unchanged after the page reads it from
            // the slider.
            Assert.Equal(distance, QualitySettings.shadowDistance);
        }
    }

    [Fact]
    public void AmbientBrightnessIsTheSettingAbsolutely_OrAddedOnceToTheSceneBrightness()
    {
        Scene.Load();
        Settings settings = UnityEngine.Object.FindObjectOfType<Settings>();
        RenderSettings.ambientLight = Color.HSVToRGB(0.6f, 0.5f, 0.4f);
        OpenFromMenu("Video");
        Scene.Run("select Brightness", "set 0.7", "frames 30");
        Color.RGBToHSV(RenderSettings.ambientLight, out float hue, out float saturation, out float value);
        Assert.Equal(0.6f, hue, 3);
        Assert.Equal(0.5f, saturation, 3);
        // In this mode the setting replaces the HSV value and keeps hue 0.6 and saturation 0.5.
        Assert.Equal(0.7f, value, 3);

        FieldInfo mode = typeof(Settings).GetField("ambientLightCalculation", BindingFlags.Instance | BindingFlags.NonPublic);
        // The private mode field is set to 1 by reflection to switch to the added mode.
        mode.SetValue(settings, Enum.ToObject(mode.FieldType, 1));
        RenderSettings.ambientLight = Color.HSVToRGB(0.6f, 0.5f, 0.4f);
        Scene.Run("set 0.2", "frames 30");
        Color.RGBToHSV(RenderSettings.ambientLight, out hue, out _, out value);
        Assert.Equal(0.6f, hue, 3);
        // 0.4 + 0.2 = 0.6 even after 30 frames, so the setting is added once and not again each
        // frame.
        Assert.Equal(0.6f, value, 3);
    }

    [Fact]
    public void InversionAndSensitivityReachTheFlightInput()
    {
        Scene.Load();
        Scene.Play();
        Scene.Run("press LoadMenu", "frames 2", "select Settings", "press Submit", "select Gameplay", "press Submit",
            "select Invert X", "press Submit", "select X Sensitivity", "set 12", "press MenuBack", "press MenuBack", "press MenuBack", "frames 2");
        // Three MenuBack presses close the settings and the pause, so the run is flying again.
        Assert.Equal(LocalGameManager.PlayerState.Flying, Scene.Game.playerState);
        Vector3 start = Scene.Player.transform.position;
        Scene.Run("axis Horizontal 1", "frames 60", "axis Horizontal 0");
        // Sensitivity 12 gives 12 × 0.04 = 0.48, and Invert X makes it negative.
        Assert.Equal(-0.48f, PlayerMovement.Singleton.horizontalInput, 4);
        // Inverted input moves the player toward negative x.
        Assert.True(Scene.Player.transform.position.x < start.x - 1f);
    }
}
