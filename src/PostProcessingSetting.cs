/*
 * Binds a Toggle to the post-processing setting in SettingsManager. OnEnable subscribes, then
 * loads the stored flag. Each change is written back.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class PostProcessingSetting : MonoBehaviour 
{
    private Toggle toggle;
    // Kept so that RemoveListener gets the delegate that was added.
    private UnityEngine.Events.UnityAction<bool> onValueChangedAction;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
        onValueChangedAction = delegate { SetPostProcessing(); };
    }

    private void OnEnable()
    {
        toggle.onValueChanged.AddListener(onValueChangedAction);

        // The listener is attached first, so a differing stored flag triggers SetPostProcessing
        // with the same value.
        toggle.isOn = SettingsManager.Singleton.GetPostProcessing();
    }

    private void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(onValueChangedAction);
    }

    private void SetPostProcessing()
    {
        SettingsManager.Singleton.SetPostProcessing(toggle.isOn);
    }
}
