/*
 * On enable, selects firstButton and switches on its underline by calling its select handler
 * directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectButtonOnEnable : MonoBehaviour
{
    public UnderlineOnSelect firstButton;
    private void OnEnable()
    {
        firstButton.OnSelect(new BaseEventData(EventSystem.current));
        EventSystem.current.SetSelectedGameObject(firstButton.gameObject);
    }
}
