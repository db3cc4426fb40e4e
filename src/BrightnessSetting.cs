/*
 * Binds a Slider to the brightness held by SettingsManager. OnEnable subscribes and then loads the
 * stored value. Each change writes the raw slider value back.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class BrightnessSetting : MonoBehaviour
{
    private Slider slider;
    // Kept so that RemoveListener gets the delegate that was added.
    private UnityEngine.Events.UnityAction<float> onValueChangedAction;

    private void Awake()
    {
        slider = GetComponent<Slider>();
        onValueChangedAction = delegate { SetBrightness(); };
    }

    private void OnEnable()
    {
        slider.onValueChanged.AddListener(onValueChangedAction);

        // The listener is already attached, so if this moves the slider, SetBrightness writes the
        // value straight back.
        slider.value = SettingsManager.Singleton.GetBrightness();
    }

    private void OnDisable()
    {
        slider.onValueChanged.RemoveListener(onValueChangedAction);
    }

    private void SetBrightness()
    {
        SettingsManager.Singleton.SetBrightness(slider.value);
    }
}
