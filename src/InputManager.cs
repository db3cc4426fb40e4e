using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This class detects input changes to the Horizontal and Vertical Axes. If an input change is detected,
/// the InputManager will set the activeJoystick variable to the Joystick Number, where the input change happened
/// and change the Axis of the EventSystem
/// </summary>

public class InputManager : MonoBehaviour
{
    public static InputManager singleton;

    [HideInInspector]
    /// <summary>
    /// Variable which tells which joystick is active
    /// </summary>
    public int activeJoystick;

    [HideInInspector]
    public int numberOfJoysticks = 8;

    /// <summary>
    /// Holds the last seen axis sum per joystick, updated on each change.
    /// </summary>
    float[] initialInputs;

    [Tooltip("Assign the EventSystem Gameobject from the Hierarchy here.")]
    [SerializeField]
    GameObject EventSystem;

    // Start is called before the first frame update
    void Start()
    {
        singleton = this;

        // Sized once; changing numberOfJoysticks after Start has no effect.
        initialInputs = new float[numberOfJoysticks];

        for (int i = 0; i < initialInputs.Length; i++)
        {
            // The axes Joy1 to JoyN Horizontal and Vertical must exist in the Input settings. Only
            // the sum is compared, so horizontal 0.5 with vertical -0.5 looks like rest.
            initialInputs[i] = Input.GetAxisRaw("Joy" + (i + 1).ToString() + "Horizontal") + Input.GetAxisRaw("Joy" + (i + 1).ToString() + "Vertical");
        }

        activeJoystick = 0;
    }

    // Update is called once per frame
    void Update()
    {
        ManageInputAxes();
    }

    /// <summary>
    /// This method detects changes on each possible joystick input and sets the activeJoystick variable
    /// accordingly, after it calles the ChangeEventSystemAxes method
    /// </summary>
    void ManageInputAxes()
    {
        for (int i = 0; i < initialInputs.Length; i++)
        {
            float currentInput = Input.GetAxisRaw("Joy" + (i + 1).ToString() + "Horizontal") + Input.GetAxisRaw("Joy" + (i + 1).ToString() + "Vertical");

            // Exact comparison: any change, even back to rest, makes that joystick active; with
            // several changing in one frame the highest number wins.
            if (currentInput != initialInputs[i])
            {
                initialInputs[i] = currentInput;
                activeJoystick = i + 1;
                ChangeEventSystemAxes(activeJoystick);
            }
        }
    }

    /// <summary>
    /// This method handles the EventSystem axis which is used to navigate between UI Elements through joystick input.
    /// </summary>
    /// <param name="currentController">The currently active Joystick</param>
    void ChangeEventSystemAxes(int currentController)
    {
        // 0 selects the keyboard axes; ManageInputAxes only passes 1 and up.
        if (currentController == 0)
        {
            EventSystem.GetComponent<StandaloneInputModule>().horizontalAxis = "MenuHorizontalWASD";
            EventSystem.GetComponent<StandaloneInputModule>().verticalAxis = "MenuVerticalWASD";
        }
        else
        {
            EventSystem.GetComponent<StandaloneInputModule>().horizontalAxis = "Joy" + currentController.ToString() + "MenuHorizontal";
            EventSystem.GetComponent<StandaloneInputModule>().verticalAxis = "Joy" + currentController.ToString() + "MenuVertical";
        }
    }
}
