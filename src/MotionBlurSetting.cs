/*
 * Binds a Toggle to the motion blur setting in SettingsManager. OnEnable loads the stored flag
 * before subscribing, and each change is written back.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class MotionBlurSetting : MonoBehaviour
{
    private Toggle toggle;
    // Kept so that RemoveListener gets the delegate that was added.
    private UnityEngine.Events.UnityAction<bool> onValueChangedAction;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
        onValueChangedAction = delegate { SetMotionBlur(); };
    }

    private void OnEnable()
    {
        // Set before AddListener, so loading the stored flag does not call SetMotionBlur.
        toggle.isOn = SettingsManager.Singleton.GetMotionBlur();
        toggle.onValueChanged.AddListener(onValueChangedAction);
    }

    private void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(onValueChangedAction);
    }

    private void SetMotionBlur()
    {
        SettingsManager.Singleton.SetMotionBlur(toggle.isOn);
    }
}
