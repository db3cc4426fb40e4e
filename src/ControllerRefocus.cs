using UnityEngine;
using UnityEngine.EventSystems;

public class ControllerRefocus : MonoBehaviour
{
    // Only targets game panels, since menu panels use the other script
    GameObject lastSelected;

    /// <summary>
    /// Runs every frame so a lost selection is restored in the next frame, before controller input
    /// has nothing to act on.
    /// </summary>
    void Update()
    {
        // In the event that something removes your current selection, like pressing M1 on a button or cursoring over a missing button, refocus
        if(EventSystem.current.currentSelectedGameObject == null)
        {
            // Before anything was ever tracked this sets the selection to null, which keeps it
            // empty.
            EventSystem.current.SetSelectedGameObject(lastSelected);
        }
        // Otherwise, keep track of what your last selection was
        else if(EventSystem.current.currentSelectedGameObject != lastSelected)
        {
            lastSelected = EventSystem.current.currentSelectedGameObject;
        }
    }
}
