/*
 * Binds a UI Toggle to the invert flag of one axis. OnEnable reads the flag from SettingsManager's
 * static fields and subscribes to the toggle. OnDisable unsubscribes. Each user change then goes
 * through SetAxisInvert to the SettingsManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class AxisInvertionSetting : MonoBehaviour
{
    public Axis axis;
    private Toggle toggle;
    // Kept so that RemoveListener gets the delegate that was added.
    private UnityEngine.Events.UnityAction<bool> onValueChangedAction;

    public enum Axis
    {
        XAxis, YAxis
    }

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
        onValueChangedAction = delegate { SetAxisInvert(); };
    }

    private void OnEnable()
    {
        if (axis == Axis.XAxis)
        {
            toggle.isOn = SettingsManager.xAxisInverted;
        }
        else
        {
            toggle.isOn = SettingsManager.yAxisInverted;
        }
        // The listener is added after isOn is set, so syncing the stored flag into the toggle
        // never calls SetAxisInvert.
        toggle.onValueChanged.AddListener(onValueChangedAction);
    }

    private void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(onValueChangedAction);
    }

    private void SetAxisInvert()
    {
        // Every toggle change, on either axis, calls this before the flag is written.
        SteamIntegration.Singleton.ACH_Psycho();
        if (axis == Axis.XAxis)
        {
            SettingsManager.Singleton.SetXAxisInvert(toggle.isOn);
        }
        else
        {
            SettingsManager.Singleton.SetYAxisInvert(toggle.isOn);
        }
    }
}
