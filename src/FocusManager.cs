using UnityEngine;
using UnityEngine.EventSystems;

// This class is used to lock the focus of the game according to our needs. If the game has a menu opened,
// we need to switch our action from the player, to the UI, that's where this class becomes really handy.

// If locked, no objects can have focus, if unlocked, the last selected object will come back.

public static class FocusManager
{
    static GameObject lastSelected;
    public static bool focusLocked = false;

    public static void LockFocus()
    {
        // Calling this twice before unlocking stores null here, since the first call already
        // cleared the selection.
        lastSelected = EventSystem.current.currentSelectedGameObject;
        EventSystem.current.SetSelectedGameObject(null);
        focusLocked = true;
    }

    public static void UnlockFocus()
    {
        // Without a prior lock, null is restored.
        EventSystem.current.SetSelectedGameObject(lastSelected);
        focusLocked = false;
    }
}
