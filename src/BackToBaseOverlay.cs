using UnityEngine;

public class BackToBaseOverlay : MonoBehaviour
{
    // Set on the main menu's settings overview, which goes back to the menu's buttons instead.
    public MenuManager menu;

    void Update()
    {
        // Ignored when Submit is pressed the same frame, so one press shared by both buttons does
        // not navigate back.
        if(Input.GetButtonDown("MenuBack") && !Input.GetButtonDown("Submit"))
        {
            if (menu != null)
                menu.BackToBaseLayer();
            else
                OverlayManager.Singleton.BackToOverlayBase();
        }
    }
}
