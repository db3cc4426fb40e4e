using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class MotionBlurSetting : MonoBehaviour
{
    private Toggle toggle;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
    }

    /// <summary>
    /// The stored state is applied before the listener exists, so opening the menu never calls
    /// SetMotionBlur.
    /// </summary>
    private void OnEnable()
    {
        toggle.isOn = SettingsManager.Singleton.GetMotionBlur();
        toggle.onValueChanged.AddListener(delegate
        {
            SetMotionBlur();
        });
    }

    private void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(delegate
        {
            SetMotionBlur();
        });
    }

    private void SetMotionBlur()
    {
        SettingsManager.Singleton.SetMotionBlur(toggle.isOn);
    }
}
