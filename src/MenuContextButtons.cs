/*
 * Drives the three context buttons and the seed input under the world gallery, relabelling them by
 * the focused slot's type: an occupied slot offers load, back and delete, and an empty slot offers
 * save current map and create map, which switches to seed entry. The scroller calls UpdateButtons
 * when focus changes, caching the GalleryInteractable that the submit handlers and Update then act
 * on. Two flags, cleared at the end of every Update, keep one press from both opening the seed
 * field and submitting it, or submitting twice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuContextButtons : ContextButtons
{
    [SerializeField] Text text01;
    [SerializeField] Text text02;
    [SerializeField] Text text03;
    [SerializeField] Button button01;
    [SerializeField] Button button02;
    [SerializeField] Button button03;
    [SerializeField] OverlayManager overlayManager;
    [SerializeField] InputField inputSeed;
    [SerializeField] Text textSeed;
    [SerializeField] Text enterSeed;
    [SerializeField] Text textSeedExplanation;
    [SerializeField] HorizontalScrollMenu scroller;
    /// <summary>
    /// Last slot passed to UpdateButtons; the submit handlers and Update read it, so UpdateButtons
    /// must have run first.
    /// </summary>
    GalleryInteractable focus;
    /// <summary>
    /// Set on the press that opens seed entry so Update skips InputFieldSubmit until the flag is
    /// cleared.
    /// </summary>
    bool createMapFlag;
    /// <summary>
    /// Stops a second OnInputFieldSubmit before the next Update clears it, which would append a
    /// second world.
    /// </summary>
    bool inputSubmitFlag;

    /// <summary>
    /// Gives button01 its underline by calling OnSelect directly, then makes it the EventSystem
    /// selection.
    /// </summary>
    void OnEnable()
    {
        button01.GetComponent<UnderlineOnSelect>().OnSelect(new BaseEventData(EventSystem.current));
        EventSystem.current.SetSelectedGameObject(button01.gameObject);
    }

    /// <summary>
    /// Slot types other than OccupiedSlot and EmptySlot match neither case and leave the panel as
    /// it was, apart from the final reselect.
    /// </summary>
    public override void UpdateButtons(GameObject focusObj)
    {
        focus = focusObj.GetComponent<GalleryInteractable>();
        switch(focus.bType)
        {
            case GalleryInteractable.ButtonType.OccupiedSlot:
                enterSeed.gameObject.SetActive(false);
                textSeedExplanation.gameObject.SetActive(false);
                button01.gameObject.SetActive(true);
                text01.text = "LOAD MAP";
                inputSeed.gameObject.SetActive(false);
                button02.gameObject.SetActive(true);
                text02.text = "BACK";
                button03.gameObject.SetActive(true);
                text03.text = "DELETE";

                // new World() leaves seedVisibility at Numeric, the enum default, so the int seed
                // is shown; worlds built from inputSeed are marked Alphanumeric and show the typed
                // text.
                switch(GlobalGameManager.currentSaveGame.savedWorlds[focus.worldIndex].seedVisibility)
                {
                    case World.SeedState.Numeric:
                        textSeed.gameObject.SetActive(true);
                        textSeed.text = GlobalGameManager.currentSaveGame.savedWorlds[focus.worldIndex].seed.ToString();
                        break;
                    case World.SeedState.Alphanumeric:
                        textSeed.gameObject.SetActive(true);
                        textSeed.text = GlobalGameManager.currentSaveGame.savedWorlds[focus.worldIndex].alphanumericSeed;
                        break;
                }
                break;
            // button03 is hidden here and shown again only outside seed entry, so while entering a
            // seed only the input field, its prompt and the explanation stay visible.
            case GalleryInteractable.ButtonType.EmptySlot:
                enterSeed.gameObject.SetActive(false);
                textSeedExplanation.gameObject.SetActive(false);
                button01.gameObject.SetActive(true);
                textSeed.gameObject.SetActive(false);
                button03.gameObject.SetActive(false);
                text03.text = "BACK";
                // All three buttons are hidden and their labels keep whatever text they had.
                if(focus.enteringSeed)
                {
                    enterSeed.gameObject.SetActive(true);
                    inputSeed.gameObject.SetActive(true);
                    textSeedExplanation.gameObject.SetActive(true);
                    button02.gameObject.SetActive(false);
                    button01.gameObject.SetActive(false);
                }
                else
                {
                    // Here button01 saves the current map, button02 opens seed entry and button03
                    // leaves the overlay, matching the submit handlers below.
                    text01.text = "SAVE CURRENT MAP";
                    text02.text = "CREATE MAP";
                    text03.text = "BACK";
                    inputSeed.gameObject.SetActive(false);
                    textSeedExplanation.gameObject.SetActive(false);
                    button02.gameObject.SetActive(true);
                    button03.gameObject.SetActive(true);
                }
                break;
        }

        // Below is a bandaid fix for an inconsistent bug. Usually, going 'right' from music to gallery defocuses the gallery buttons and refocuses them once you drop back down to gallery from music.
        // However, for whatever arcane reason, the gallery elements maintain focus from story info, if you're coming from story.
        // This fix defocuses those gamebojects erroneously focused, and refocuses them correctly.
        if(EventSystem.current != null && button01.gameObject != null)
            EventSystem.current.SetSelectedGameObject(button01.gameObject);
    }

    public void OnButton01Submit()
    {
        switch(focus.bType)
        {
            case GalleryInteractable.ButtonType.OccupiedSlot:
                LocalGameManager.Singleton.LoadCurrentWorldInFlight(focus.worldIndex);
                // button02's underline is cleared by calling OnDeselect directly, and button01 is
                // reselected before the overlay closes.
                button02.GetComponent<UnderlineOnSelect>().OnDeselect(new BaseEventData(EventSystem.current));
                EventSystem.current.SetSelectedGameObject(button01.gameObject);
                overlayManager.BackToOverlayBase();
                break;
            case GalleryInteractable.ButtonType.EmptySlot:
                TrySave();
                break;
        }
    }

    /// <summary>
    /// On an empty slot, a press while entering a non-empty seed writes a new World into this slot;
    /// any other press opens seed entry. On an occupied slot it returns to the base overlay.
    /// </summary>
    public void OnButton02Submit()
    {
        switch(focus.bType)
        {
            case GalleryInteractable.ButtonType.EmptySlot:
                if(focus.enteringSeed && inputSeed.text != string.Empty)
                {
                    // The World replaces the entry at worldIndex instead of appending; seed gets
                    // the int from StringToSeed.returnSeed and alphanumericSeed keeps the typed
                    // text, e.g. typing abc stores the returned int and abc.
                    GlobalGameManager.currentSaveGame.savedWorlds[focus.worldIndex] = new World(StringToSeed.returnSeed(inputSeed.text));
                    GlobalGameManager.currentSaveGame.savedWorlds[focus.worldIndex].alphanumericSeed = inputSeed.text;
                    GlobalGameManager.currentSaveGame.savedWorlds[focus.worldIndex].seedVisibility = World.SeedState.Alphanumeric;
                    focus.bType = GalleryInteractable.ButtonType.OccupiedSlot;
                    // bType is changed first so UpdateButtons takes the occupied layout, which
                    // does not read enteringSeed; the flag is cleared only afterwards.
                    UpdateButtons(focus.gameObject);
                    focus.enteringSeed = false;
                }
                else
                {
                    // enteringSeed must be set before UpdateButtons so it shows the seed field;
                    // createMapFlag keeps Update from taking this same press as a seed submit.
                    focus.enteringSeed = true;
                    UpdateButtons(focus.gameObject);
                    createMapFlag = true;
                    EventSystem.current.SetSelectedGameObject(inputSeed.gameObject);
                }
                break;
            case GalleryInteractable.ButtonType.OccupiedSlot:
                overlayManager.BackToOverlayBase();
                break;
        }
    }

    public void OnButton03Submit()
    {
        switch(focus.bType)
        {
            case GalleryInteractable.ButtonType.OccupiedSlot:
                // The scroller removes the world, rebuilds its slots, saves and refreshes its
                // context buttons through UpdateScrolling.
                scroller.DeleteCurrent();
                break;
            case GalleryInteractable.ButtonType.EmptySlot:
                overlayManager.BackToOverlayBase();
                break;
        }
    }

    /// <summary>
    /// Returns early when MenuBack is down this frame, so backing out of the field is not taken as
    /// a submit, or when it already ran since the last Update.
    /// </summary>
    public void OnInputFieldSubmit()
    {
        if(Input.GetButtonDown("MenuBack") || inputSubmitFlag)
            return;

        inputSubmitFlag = true;
        SteamIntegration.Singleton.ACH_Creator();
        // This appends instead of filling the focused slot, e.g. savedWorlds [null] becomes [null,
        // new world] and index 1 is then loaded.
        GlobalGameManager.currentSaveGame.savedWorlds.Add(new World(StringToSeed.returnSeed(inputSeed.text)));
        GlobalGameManager.currentSaveGame.savedWorlds[GlobalGameManager.currentSaveGame.savedWorlds.Count - 1].alphanumericSeed = inputSeed.text;
        GlobalGameManager.currentSaveGame.savedWorlds[GlobalGameManager.currentSaveGame.savedWorlds.Count - 1].seedVisibility = World.SeedState.Alphanumeric;
        focus.enteringSeed = false;
        scroller.InitializeWorldSlots();
        scroller.ColorizeModels();
        // Count - 1 is the index of the world just appended.
        LocalGameManager.Singleton.LoadCurrentWorldInFlight(GlobalGameManager.currentSaveGame.savedWorlds.Count - 1);
        GlobalGameManager.Save();
        overlayManager.BackToOverlayBase();
    }

    /// <summary>
    /// Saves the current world through GlobalGameManager, rebuilds the slots and moves the scroller
    /// to index 0; UpdateScrolling(false) skips ResetContent since InitializeWorldSlots has just
    /// refilled the content list.
    /// </summary>
    void TrySave()
    {
        GlobalGameManager.SaveCurrentWorld();
        scroller.InitializeWorldSlots();
        scroller.focus = 0;
        scroller.UpdateScrolling(false);
        button02.Select();
        return;
    }

    /// <summary>
    /// MenuBack closes seed entry if it is open, otherwise the overlay; during seed entry,
    /// InputFieldSubmit submits unless the field opened this frame or InputFieldControllerException
    /// is also down.
    /// </summary>
    void Update()
    {
        if(Input.GetButtonDown("MenuBack"))
        {
            if(focus.enteringSeed)
            {
                focus.enteringSeed = false;
                UpdateButtons(focus.gameObject);
            }
            else
                overlayManager.BackToOverlayBase();
        }
        else if(focus.enteringSeed && !createMapFlag && Input.GetButtonDown("InputFieldSubmit") && !Input.GetButtonDown("InputFieldControllerException"))
        {
            OnInputFieldSubmit();
        }
        // Both flags last only until the end of this Update, making them per-frame guards.
        createMapFlag = false;
        inputSubmitFlag = false;
    }
}
