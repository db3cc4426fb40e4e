/*
 * Keeps the game's settings for the session and applies the ones that take effect at once:
 * graphics values go straight into Unity's QualitySettings, the two effect toggles enable or
 * disable image-effect components on Camera.main, and zen mode and score display are also pushed
 * to LocalGameManager and UIManager. Input and mode flags are static so any code can read them
 * without the instance, while volumes and effect flags live on the instance. Awake must have run
 * before Singleton is used, or it returns null.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Holds the game settings for the session and applies them. Brightness goes through the
/// Settings component on the same object.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    private static SettingsManager singleton;
    public static SettingsManager Singleton { get { return singleton; } }

    /// <summary>
    /// Statics outlive scene loads, so these keep their values for the whole run of the program.
    /// </summary>
    public static bool xAxisInverted = false;
    public static bool yAxisInverted = false;
    public static float xAxisSensibility = 1f;
    public static float yAxisSensibility = 1f;
    public static bool zenMode = false;
    public static bool showCurrentScore = true;

    /// <summary>
    /// The setters store these as given, with no range check, and apply nothing themselves.
    /// </summary>
    private float masterVolume = 1f;
    private float windVolume = 1f;
    private float scoringVolume = 1f;
    private float effectsVolume = 1f;
    private float menuVolume = 1f;
    private bool motionBlur = true;
    private bool postProcessing = true;

    private void Awake() {
        singleton = this;
    }

    public float GetMasterVolume() { return masterVolume; }
    public void SetMasterVolume(float value) { masterVolume = value; }
    public float GetWindVolume() { return windVolume; }
    public void SetWindVolume(float value) { windVolume = value; }
    public float GetScoringVolume() { return scoringVolume; }
    public void SetScoringVolume(float value) { scoringVolume = value; }
    public float GetEffectsVolume() { return effectsVolume; }
    public void SetEffectsVolume(float value) { effectsVolume = value; }
    public float GetMenuVolume() { return menuVolume; }
    public void SetMenuVolume(float value) { menuVolume = value; }

    /// <summary>
    /// Brightness is not stored here: each call fetches the Settings component on this GameObject.
    /// </summary>
    public float GetBrightness() { return GetComponent<Settings>().GetAmbientCurrentValue(); }
    public void SetBrightness(float value) { GetComponent<Settings>().SetAmbientCurrentValue(value); }

    public bool GetMotionBlur() { return motionBlur; }
    public void SetMotionBlur(bool value) {
        motionBlur = value;
        Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled = value;
    }

    public bool GetPostProcessing() { return postProcessing; }
    public void SetPostProcessing(bool value) {
        postProcessing = value;
        Camera.main.GetComponent<BloomOptimized>().enabled = value;
    }

    public void SetShadowDistance(int value) { QualitySettings.shadowDistance = value; }
    /// <summary>
    /// The int is cast to ShadowResolution, so 0 gives Low and 3 gives VeryHigh.
    /// </summary>
    public void SetShadowQuality(int value) { QualitySettings.shadowResolution = (ShadowResolution)value; }
    public void SetAntiAliasing(int value) { QualitySettings.antiAliasing = value; }

    public void SetXAxisInvert(bool value) { xAxisInverted = value; }
    public void SetYAxisInvert(bool value) { yAxisInverted = value; }
    public void SetXAxisSensibility(float value) { xAxisSensibility = value; }
    public void SetYAxisSensibility(float value) { yAxisSensibility = value; }

    public void SetZenMode(bool value) {
        zenMode = value;
        LocalGameManager.Singleton.ZenModus = value;
    }

    public void SetShowCurrentScore(bool value) {
        showCurrentScore = value;
        UIManager.Singleton.currentScore.gameObject.SetActive(value);
    }
}
