/*
 * Binds a Toggle to the show-current-score setting: enabling loads the stored value, and each
 * later toggle change is written back through SettingsManager.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ShowCurrentScoreSetting : MonoBehaviour
{
    Toggle toggle;
    UnityAction<bool> onToggleChanged;

    private void Awake() 
    {
        toggle = GetComponent<Toggle>();
        // Cached so that OnDisable removes the same delegate instance that OnEnable added.
        onToggleChanged = c => SetShowCurrentScore();
    }
    private void OnEnable() 
    {
        // Assigned before the listener is attached, so loading the value does not write it back.
        toggle.isOn = SettingsManager.showCurrentScore;
        toggle.onValueChanged.AddListener(onToggleChanged);
    }
    private void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(onToggleChanged);
    }

    void SetShowCurrentScore()
    {
        SettingsManager.Singleton.SetShowCurrentScore(toggle.isOn);
    }
}
