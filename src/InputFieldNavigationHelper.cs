using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(InputField))]
public class InputFieldNavigationHelper : MonoBehaviour
{
    private InputField myIF;
    // Start is called before the first frame update

    void Start()
    {
        myIF = GetComponent<InputField>();
    }

    // Update is called once per frame

    void Update()
    {
        if (myIF.isFocused)
        {
            // Submit, or pushing MenuVertical below -0.2, moves focus to the selectable below,
            // which must exist.
            if (Input.GetButtonDown("Submit") || Input.GetAxis("MenuVertical") < -0.2f)
            {
                EventSystem.current.SetSelectedGameObject(myIF.FindSelectableOnDown().gameObject);
            }
        }
    }

    void OnSelect()
    {
        Debug.Log(EventSystem.current.sendNavigationEvents);
    }
}
