/*
 * Runs the in-game overlay as a single live instance reached through Singleton. Its header
 * reflects the player state, and it shows either the base buttons or one sub-panel (save, settings
 * or quit check) at a time. The sub-panel methods hide the base buttons and show their own panel,
 * and BackToOverlayBase restores the base layer. Continue turns the current player state into the
 * matching game-manager action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OverlayManager : MonoBehaviour
{
    private static OverlayManager singleton;
    public OverlayButtons overlayButtons;
    public GameObject saveOverlay;
    public GameObject settingsOverlay;
    public GameObject quitSafetyCheck;

    public Text tHeader;

    public static OverlayManager Singleton
    {
        get { return singleton; }
    }

    private void Awake()
    {
        // A newer instance destroys the older one's whole game object, so the last one to wake
        // wins.
        if (Singleton != null)
        {
            Destroy(Singleton.gameObject);
        }
        singleton = this;
    }

    // Update is called once per frame
    void Update()
    {
        // Hiding itself in the Menu state means the next activation runs OnEnable again and resets
        // the panels.
        if(LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Menu)
        {
            this.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        UpdateLabels();

        overlayButtons.gameObject.SetActive(true);
        saveOverlay.SetActive(false);
        settingsOverlay.SetActive(false);
        quitSafetyCheck.SetActive(false);

        // Select() marks the Continue button; the two direct OnSelect calls switch on its
        // underline and selected look at once.
        overlayButtons.bContinue.Select();
        overlayButtons.bContinue.gameObject.GetComponent<UnderlineOnSelect>().OnSelect(new BaseEventData(EventSystem.current));
        overlayButtons.bContinue.GetComponent<Selectable>().OnSelect(new BaseEventData(EventSystem.current));

    }

    public void Continue()
    {
        // Paused toggles pause, Dead or Completed resets the player, and Menu loads the flight;
        // Flying matches no branch and does nothing.
        if(LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Paused)
        {
            LocalGameManager.Singleton.TogglePause();
        }
        else if(LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead 
             || LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Completed)
        {
            LocalGameManager.Singleton.ResetPlayer();
        }
        else if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Menu)
        {
            LocalGameManager.Singleton.LoadFlight();
        }
    }

    public void QuitApplication()
    {
        GlobalGameManager.Quit();
    }

    public void ToQuitSafetyCheck()
    {
        overlayButtons.gameObject.SetActive(false);
        quitSafetyCheck.SetActive(true);
    }

    public void Save()
    {
        overlayButtons.gameObject.SetActive(false);
        saveOverlay.SetActive(true);
    }

    /// <summary>
    /// Hides all three sub-panels, so it works whichever one was open.
    /// </summary>
    public void BackToOverlayBase()
    {
        overlayButtons.gameObject.SetActive(true);
        saveOverlay.SetActive(false);
        settingsOverlay.SetActive(false);
        quitSafetyCheck.SetActive(false);

        overlayButtons.bContinue.Select();
    }

    public void Settings()
    {
        overlayButtons.gameObject.SetActive(false);
        settingsOverlay.SetActive(true);
    }

    private void UpdateLabels()
    {
        switch (LocalGameManager.Singleton.playerState)
        {
            // Flying shares the PAUSED header with Paused.
            case LocalGameManager.PlayerState.Completed:
                this.tHeader.text = "RUN COMPLETE";
                break;
            case LocalGameManager.PlayerState.Dead:
                this.tHeader.text = "CRASHED";
                break;
            case LocalGameManager.PlayerState.Paused:
                this.tHeader.text = "PAUSED";
                break;
            case LocalGameManager.PlayerState.Flying:
                this.tHeader.text = "PAUSED";
                break;
            case LocalGameManager.PlayerState.Menu:
                this.tHeader.text = "SUPERFLIGHT";
                break;
        }
    }
}
