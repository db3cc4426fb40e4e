/*
 * Shows either the settings overview or one settings sub-page; OnEnable and BackToBaseSettings
 * both return to the overview with every sub-page hidden.
 */
using UnityEngine;

public class SettingController : MonoBehaviour
{
    [SerializeField]
    private GameObject settingOverview;
    [SerializeField]
    private GameObject videoSettings;
    [SerializeField]
    private GameObject gameplaySettings;
    [SerializeField]
    private GameObject audioSettings;
    [SerializeField]
    private GameObject resetSavegame;

    private void OnEnable()
    {
        // Opening the controller always starts on the overview, whatever page was open when it was
        // last disabled.
        settingOverview.SetActive(true);
        audioSettings.SetActive(false);
        gameplaySettings.SetActive(false);
        videoSettings.SetActive(false);
        resetSavegame.SetActive(false);
    }

    public void ToVideoSettings()
    {
        // Each To method hides only the overview, relying on the other sub-pages already being
        // hidden from the overview state.
        settingOverview.SetActive(false);
        videoSettings.SetActive(true);
    }
    public void ToGameplaySettings()
    {
        settingOverview.SetActive(false);
        gameplaySettings.SetActive(true);
    }

    public void ToAudioSettings()
    {
        settingOverview.SetActive(false);
        audioSettings.SetActive(true);
    }

    public void ToResetSavegame()
    {
        settingOverview.SetActive(false);
        resetSavegame.SetActive(true);
    }


    public void BackToBaseSettings()
    {
        // Hiding every page makes the return correct whichever sub-page is open.
        settingOverview.SetActive(true);
        audioSettings.SetActive(false);
        gameplaySettings.SetActive(false);
        videoSettings.SetActive(false);
        resetSavegame.SetActive(false);
    }
}
