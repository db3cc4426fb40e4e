/*
 * Drives the two context buttons of the save gallery. The focused slot's type chooses the first
 * button's label. Submitting that button saves the current world into the slot, marks the slot
 * occupied in the scroller, and refreshes the labels and model colours.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SaverContextButtons : ContextButtons
{
    [SerializeField]
    private HorizontalScrollMenu scroller;
    [SerializeField]
    private OverlayManager overlayManager;
    [SerializeField]
    private NotificationDispatcher notifications;

    [SerializeField]
    private Button button01;
    [SerializeField]
    private Button button02;

    [SerializeField]
    private Text text01;
    [SerializeField]
    private Text text02;

    private GalleryInteractable focus;

    public override void UpdateButtons(GameObject focusObj)
    {
        // focusObj must carry a GalleryInteractable, and focus must be set here before
        // OnButton01Submit can use it.
        focus = focusObj.GetComponent<GalleryInteractable>();

        switch (focus.bType)
        {
            case GalleryInteractable.ButtonType.OccupiedSlot:
                button01.gameObject.SetActive(true);
                text01.text = "OVERRIDE";
                button02.gameObject.SetActive(true);
                text02.text = "BACK";
                break;
            case GalleryInteractable.ButtonType.EmptySlot:
                button01.gameObject.SetActive(true);
                text01.text = "COLLECT";
                button02.gameObject.SetActive(true);
                text02.text = "BACK";
                break;
        }
        EventSystem.current.SetSelectedGameObject(button01.gameObject);
    }


    public void OnButton01Submit()
    {
        // Both slot types save; only the label differs.
        switch (focus.bType)
        {
            case GalleryInteractable.ButtonType.EmptySlot:
                TrySave();
                break;
            case GalleryInteractable.ButtonType.OccupiedSlot:
                TrySave();
                break;
        }
    }

    
    private void TrySave()
    {
        GlobalGameManager.SaveCurrentWorldToSlot(focus.worldIndex);
        // Uses the scroller's own focus index, which is expected to point at the same slot as
        // focus.
        scroller.content[scroller.focus].bType = GalleryInteractable.ButtonType.OccupiedSlot;
        UpdateButtons(focus.gameObject);

        scroller.ColorizeModels();
        // Comes after UpdateButtons, which selects button01, so the selection ends on the second
        // button.
        button02.Select();
    }

    private void OnEnable()
    {
        button01.Select();
        button01.OnSelect(new BaseEventData(EventSystem.current));
        button01.GetComponent<UnderlineOnSelect>().OnSelect(new BaseEventData(EventSystem.current));
    }
}
