/*
 * Binds a Toggle to the zen mode setting and unlocks ACH_MONK whenever its value changes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ZenModeSetting : MonoBehaviour
{
    private Toggle toggle;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
    }

    private void OnEnable()
    {
        // isOn is set before the listener is added, so syncing the stored value counts as no
        // change and unlocks nothing.
        toggle.isOn = SettingsManager.zenMode;
        toggle.onValueChanged.AddListener(OnToggleValueChanged);
    }

    private void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
    }

    private void OnToggleValueChanged(bool value)
    {
        SetZenMode();
    }

    private void SetZenMode()
    {
        SteamIntegration.Singleton.ACH_Monk();
        SettingsManager.Singleton.SetZenMode(toggle.isOn);
    }
}
