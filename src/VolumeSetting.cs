/*
 * Binds a Slider to the volume of one channel in SettingsManager. The slider shows the stored
 * volume times 25, and a user change is divided by 25 and written to the matching setter. The
 * channel field picks the getter and setter pair, and the listener is attached only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class VolumeSetting : MonoBehaviour 
{
    public Channel channel;
    private Slider slider;
    // Kept so that RemoveListener gets the delegate that was added.
    private UnityEngine.Events.UnityAction<float> onValueChangedAction;

    public enum Channel
    {
        /// <summary>
        /// Each member has its own getter and setter in both switches below.
        /// </summary>
        Master, Wind, Score, Effects, Menu
    }

    private void Awake()
    {
        slider = GetComponent<Slider>();
        onValueChangedAction = delegate { SetVolume(); };
    }

    private void OnEnable()
    {
        // The listener is added before the value is loaded. If the assignment moves the slider,
        // SetVolume writes the shown value back, divided by 25.
        slider.onValueChanged.AddListener(onValueChangedAction);

        switch (channel) {
            case Channel.Master:
                // Volume 0.8 shows as 0.8 * 25 = 20.
                slider.value = SettingsManager.Singleton.GetMasterVolume() * 25;
                break;
            case Channel.Wind:
                slider.value = SettingsManager.Singleton.GetWindVolume() * 25;
                break;
            case Channel.Score:
                slider.value = SettingsManager.Singleton.GetScoringVolume() * 25;
                break;
            case Channel.Effects:
                slider.value = SettingsManager.Singleton.GetEffectsVolume() * 25;
                break;
            case Channel.Menu:
                slider.value = SettingsManager.Singleton.GetMenuVolume() * 25;
                break;
        }
    }

    private void OnDisable()
    {
        slider.onValueChanged.RemoveListener(onValueChangedAction);
    }

    private void SetVolume()
    {
        // Inverse of OnEnable: slider 20 gives 20 / 25 = 0.8, and slider 10 gives 0.4.
        float newValue = slider.value/25;
        switch (channel)
        {
            case Channel.Master:
                SettingsManager.Singleton.SetMasterVolume(newValue);
                break;
            case Channel.Wind:
                SettingsManager.Singleton.SetWindVolume(newValue);
                break;
            // The Score channel maps to the scoring volume pair.
            case Channel.Score:
                SettingsManager.Singleton.SetScoringVolume(newValue);
                break;
            case Channel.Effects:
                SettingsManager.Singleton.SetEffectsVolume(newValue);
                break;
            case Channel.Menu:
                SettingsManager.Singleton.SetMenuVolume(newValue);
                break;
        }
    }
}
