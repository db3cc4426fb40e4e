using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slider range 0..1 maps to shadow distance 0..200.
/// </summary>
public class ShadowDistanceSettings : MonoBehaviour
{
    private Slider slider;
    // Kept so that RemoveListener gets the delegate that was added.
    private UnityEngine.Events.UnityAction<float> onValueChangedAction;

    private void Awake()
    {
        slider = GetComponent<Slider>();
        onValueChangedAction = delegate { SetShadowDistance(); };
    }

    private void OnEnable()
    {
        slider.onValueChanged.AddListener(onValueChangedAction);

        // 150 shows as 0.75; since the listener is already added, a changed slider writes the
        // distance straight back.
        slider.value = QualitySettings.shadowDistance / 200f;
    }

    private void OnDisable()
    {
        slider.onValueChanged.RemoveListener(onValueChangedAction);
    }

    private void SetShadowDistance()
    {
        // Rounded, so a stored distance shown as slider / 200 comes back the same: 0.755 gives 151.
        SettingsManager.Singleton.SetShadowDistance(Mathf.RoundToInt(slider.value * 200));
    }
}
