/*
 * Each frame, a MenuBack press without Submit on the same frame sends the assigned settings
 * controller back to its base settings.
 */
using UnityEngine;

public class BackToSettingsOverlay : MonoBehaviour
{
    public SettingController settings;

    void Update()
    {
        if(Input.GetButtonDown("MenuBack") && !Input.GetButtonDown("Submit"))
        {
            settings.BackToBaseSettings();
        }
    }
}
