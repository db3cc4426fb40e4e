using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slider value is passed to SetBrightness unscaled.
/// </summary>
[RequireComponent(typeof(Slider))]
public class BrightnessSetting : MonoBehaviour
{
    private Slider slider;

    private void Awake()
    {
        slider = GetComponent<Slider>();
    }

    /// <summary>
    /// The listener is added before the value is assigned, so a changed slider writes the same
    /// brightness straight back.
    /// </summary>
    private void OnEnable()
    {
        slider.onValueChanged.AddListener(delegate
        {
            SetShadowDistance();
        });

        slider.value = SettingsManager.Singleton.GetBrightness();
    }

    private void OnDisable()
    {
        slider.onValueChanged.RemoveListener(delegate
        {
            SetShadowDistance();
        });
    }

    private void SetShadowDistance()
    {
        SettingsManager.Singleton.SetBrightness(slider.value);
    }
}
