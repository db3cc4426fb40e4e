/*
 * Each time the object is enabled, closes its Dropdown's list and, if firstSelected is assigned,
 * moves the EventSystem selection there.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ RequireComponent(typeof(Dropdown)) ]
public class DropDownSafetyCheck : MonoBehaviour
{
    Dropdown dropdown;
    public GameObject firstSelected;

    void Awake()
    {
        // Cached in Awake so OnEnable can use it; RequireComponent ensures a Dropdown is present.
        dropdown = GetComponent<Dropdown>();
    }

    void OnEnable()
    {
        dropdown.Hide();
        if(firstSelected != null)
            EventSystem.current.SetSelectedGameObject(firstSelected);
    }
}
