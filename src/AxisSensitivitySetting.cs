/*
 * Binds a Slider to one axis's sensitivity. The slider position is the stored sensitivity divided
 * by 0.04, and a user change is multiplied back by 0.04 and written through the SettingsManager
 * singleton. OnEnable/OnDisable add and remove the listener.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class AxisSensitivitySetting : MonoBehaviour 
{
    public Axis axis;
    private Slider slider;
    // Kept so that RemoveListener gets the delegate that was added.
    private UnityEngine.Events.UnityAction<float> onValueChangedAction;

    public enum Axis
    {
        XAxis, YAxis
    }

    private void Awake()
    {
        slider = GetComponent<Slider>();
        onValueChangedAction = delegate { SetAxisSensibility(); };
    }

    private void OnEnable()
    {
        // The listener is added before the value is set. If this assignment moves the slider,
        // SetAxisSensibility runs and writes the shown value back.
        slider.onValueChanged.AddListener(onValueChangedAction);

        if (axis == Axis.XAxis)
        {
            // Sensitivity 0.2 shows as 0.2 / 0.04 = 5 on the slider.
            slider.value = SettingsManager.xAxisSensibility / 0.04f;
        }
        else
        {
            slider.value = SettingsManager.yAxisSensibility / 0.04f;
        }
    }

    private void OnDisable()
    {
        slider.onValueChanged.RemoveListener(onValueChangedAction);
    }

    private void SetAxisSensibility()
    {
        if (axis == Axis.XAxis)
        {
            // Inverse of OnEnable: slider 5 gives 5 * 0.04 = 0.2.
            SettingsManager.Singleton.SetXAxisSensibility(slider.value * 0.04f);
        }
        else
        {
            SettingsManager.Singleton.SetYAxisSensibility(slider.value * 0.04f);
        }
    }
}
