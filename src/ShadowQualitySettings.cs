/*
 * Binds a Dropdown to QualitySettings.shadowResolution. OnEnable subscribes, then selects the
 * option whose index equals the current ShadowResolution value. Each user choice passes the raw
 * index to SettingsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShadowQualitySettings : MonoBehaviour
{
    private Dropdown dropMenu;
    // Kept so that RemoveListener gets the delegate that was added.
    private UnityEngine.Events.UnityAction<int> onValueChangedAction;

    private void Awake()
    {
        dropMenu = GetComponent<Dropdown>();
        onValueChangedAction = delegate { SetShadowQuality(); };
    }

    private void OnEnable()
    {
        dropMenu.onValueChanged.AddListener(onValueChangedAction);

        // Low, Medium, High and VeryHigh map to indices 0 to 3, so the dropdown options must be in
        // that order. The listener is already attached, so a change here calls SetShadowQuality.
        switch (QualitySettings.shadowResolution)
        {
            case ShadowResolution.Low:
                dropMenu.value = (int)ShadowResolution.Low;
                break;
            case ShadowResolution.Medium:
                dropMenu.value = (int)ShadowResolution.Medium;
                break;
            case ShadowResolution.High:
                dropMenu.value = (int)ShadowResolution.High;
                break;
            case ShadowResolution.VeryHigh:
                dropMenu.value = (int)ShadowResolution.VeryHigh;
                break;
        }
    }

    private void OnDisable()
    {
        dropMenu.onValueChanged.RemoveListener(onValueChangedAction);
    }

    private void SetShadowQuality()
    {
        // The raw index is passed, matching the ShadowResolution numbering used in OnEnable.
        SettingsManager.Singleton.SetShadowQuality(dropMenu.value);
    }
}
