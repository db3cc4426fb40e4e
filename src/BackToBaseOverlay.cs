/*
 * Each frame, a MenuBack press without a Submit press on the same frame returns the overlay
 * manager to its base overlay.
 */
using UnityEngine;

public class BackToBaseOverlay : MonoBehaviour
{
    void Update()
    {
        if(Input.GetButtonDown("MenuBack") && !Input.GetButtonDown("Submit"))
        {
            OverlayManager.Singleton.BackToOverlayBase();
        }
    }
}
