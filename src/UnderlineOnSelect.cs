/*
 * Shows lineObject while this object is selected and hides it on deselect, on disable and, if
 * disableOnSubmit is true, on submit; a missing lineObject turns every handler into a no-op.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UnderlineOnSelect : MonoBehaviour, ISelectHandler, IDeselectHandler, ISubmitHandler
{
    public GameObject lineObject;
    public bool disableOnSubmit = true;

    private void Start()
    {
        if (lineObject == null)
            return;

        // At start the line stays visible only if this object is already the event system's
        // selection.
        if (EventSystem.current.currentSelectedGameObject != gameObject)
            lineObject.SetActive(false);
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (lineObject == null)
            return;
        lineObject.SetActive(true);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (lineObject == null)
            return;
        lineObject.SetActive(false);
    }
    public void OnSubmit(BaseEventData eventData)
    {
        if (lineObject == null || disableOnSubmit == false)
            return;


        lineObject.SetActive(false);
    }
    private void OnDisable()
    {
        if (lineObject == null)
            return;

        lineObject.SetActive(false);
    }
}
