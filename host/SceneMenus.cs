// The menu helpers the flight scene holds beside its menus, built in code the way Unity would load
// them from the scene file: the EventSystem's keyboard menu axes (InputManager switches them to a
// moved joystick) and the hidden cursor, the refocus on the game panels, and the dismissal of the
// gallery's notifications.
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class FlightScene
{
    /// <summary>Adds the menu helpers to the EventSystem and the flight overlay (called at the end of BuildUI).</summary>
    static void BuildMenuHelpers()
    {
        GameObject events = root.Find("EventSystem").gameObject;
        // No joystick moved yet (InputManager.activeJoystick 0): the menus take the keyboard's axes.
        StandaloneInputModule module = events.GetComponent<StandaloneInputModule>();
        module.horizontalAxis = "MenuHorizontalWASD";
        module.verticalAxis = "MenuVerticalWASD";
        events.AddComponent<HideCursor>();
        // ControllerRefocus serves the game panels (pause, run end, maps, settings); the main menu's
        // panels select their first button when enabled.
        flightOverlay.AddComponent<ControllerRefocus>();
    }

    /// <summary>A notification prefab is dismissed by its OK button (DismissButton on the
    /// notification) or by any input (DismissOnAnyInput).</summary>
    static void Dismissable(GameObject notification, GameObject ok)
    {
        notification.AddComponent<DismissButton>();
        notification.AddComponent<DismissOnAnyInput>();
        // In Unity the button's persistent listener points into each clone; a code listener cannot,
        // so it takes the clicked button (the selected one, which Submit clicks) to find its notification.
        ok.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            DismissButton dismiss = EventSystem.current.currentSelectedGameObject.GetComponentInParent<DismissButton>();
            dismiss.Dismiss(dismiss.gameObject);
        });
    }
}
