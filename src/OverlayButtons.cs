/*
 * Sets the overlay's button labels each time it is enabled and maps the MenuBack button to the
 * overlay manager's Continue, which resumes, restarts or loads depending on player state.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverlayButtons : MonoBehaviour
{
    public Button bContinue;
    public Button bSave;
    public Button bMenu;

    public Text tContinue;
    public Text tSave;
    public Text tMenu;

    private void OnEnable()
    {
        UpdateLabels();       
    }


    private void UpdateLabels()
    {
        // Every handled state gives the Continue label the same text.
        switch (LocalGameManager.Singleton.playerState)
        {
            case LocalGameManager.PlayerState.Completed:
                this.tContinue.text = "PLAY";
                break;
            case LocalGameManager.PlayerState.Dead:
                this.tContinue.text = "PLAY";
                break;
            case LocalGameManager.PlayerState.Paused:
                this.tContinue.text = "PLAY";
                break;
            case LocalGameManager.PlayerState.Flying:
                this.tContinue.text = "PLAY";
                break;
            case LocalGameManager.PlayerState.Menu:
                this.tContinue.text = "PLAY";
                break;
        }

        this.tSave.text = "MAPS";
    }

    private void Update()
    {
        // Checked every frame while enabled, so MenuBack acts only while the overlay buttons are
        // shown.
        if (Input.GetButtonDown("MenuBack"))
        {
            OverlayManager.Singleton.Continue();
        }
    }
}
