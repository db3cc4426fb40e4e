/*
 * Binds a Toggle to fullscreen mode. Any change re-applies the current resolution with the new
 * fullscreen flag, and the listener is attached only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class FullscreenSettings : MonoBehaviour 
{
    private Toggle toggle;
    // Kept so that RemoveListener gets the delegate that was added.
    private UnityEngine.Events.UnityAction<bool> onValueChangedAction;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
        onValueChangedAction = delegate { SetFullscreen(); };
        // Read once in Awake, before OnEnable adds the listener. The toggle is not re-synced on
        // later enables.
        toggle.isOn = Screen.fullScreen;
    }

    private void OnEnable()
    {
        toggle.onValueChanged.AddListener(onValueChangedAction);
    }

    private void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(onValueChangedAction);
    }

    private void SetFullscreen()
    {
        // Width and height come from Screen.currentResolution, so only the fullscreen flag
        // changes.
        Resolution res = Screen.currentResolution;
        Screen.SetResolution(res.width, res.height, toggle.isOn);
    }
}
