using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Diagnostics;

public class HorizontalScrollMenu : MonoBehaviour
{
    [Tooltip ("The distance between two elements in content. Used to calculate snapping position.")]
    public float elementDistance; // Distance between two elements in content. Used to calculate snapping position.
    public RectTransform contentParent;
    [HideInInspector] public List<GalleryInteractable> content;
    public int focus;
    float smoothingTime = 0.3f;  // Duration of scroller slides
    float swipeCD = 0.2f;        // Cooldown between swipes
    float inputCutoff = 0.4f;    // How hard you have to swipe the joystick before it registers
    Vector2 smoothingRef;
    Vector2 targetPosition;
    bool cdLeft;
    bool cdRight;
    int focusOrigin;

    // Stopwatches
    Stopwatch myWatch = new Stopwatch();
    float myDeltaTime;

    // Controls direction of button visualization
    public bool invertSwipeDirection;

    // Context buttons below the main visualization
    public ContextButtons buttons;

    // Spawnable slot prefab, for the new-world creation
    public GameObject slotPrefab;

    void Start()
    {
        // focusOrigin is stored here but never read.
        focusOrigin = focus;
        content = new List<GalleryInteractable>();
        smoothingRef = Vector2.zero;
        InitializeWorldSlots();
        RefocusToElement(focus);
        // Assumes at least one child under contentParent; an empty gallery throws here.
        content[focus].Select();
    }

    void OnDisable()
    {
        // With no children, refocusing to element 0 would index past the end of content.
        if(contentParent.childCount <= 0)
            return;
        cdLeft = false;
        cdRight = false;
        RefocusToElement(0);
        // Resets to the first element so the gallery opens there next time without sliding in.
        SnapToFocus();
    }

    public void ResetContent()
    {
        // Rebuilds content from the children's current order, so content indexes always match
        // sibling order.
        content.Clear();
        foreach (RectTransform child in contentParent)
            content.Add(child.GetComponent<GalleryInteractable>());
        ColorizeModels();
    }

    void Update()
    {
        // Frame time in milliseconds, taken from a stopwatch rather than Time.deltaTime, so it
        // keeps counting when timeScale is 0.
        myDeltaTime = myWatch.ElapsedMilliseconds;
        float input;
        myWatch.Reset();
        myWatch.Start();

        // Get the correct joystick value based on what controls are activated
        if(InputManager.singleton.activeJoystick == 0)
        {
            input = Input.GetAxisRaw("MenuHorizontalWASD");
        }
        else
        {
            input = Input.GetAxisRaw("Joy" + InputManager.singleton.activeJoystick + "MenuHorizontal");
        }

        // Sliding is blocked while the focused slot is taking a typed seed, so stick input cannot
        // leave the field.
        if(!content[focus].enteringSeed && input < -inputCutoff && !cdLeft)
        {
            StartCoroutine(SwipeLeft());
            AudioManager_02.Singleton.PlayOneShot(AudioManager_02.Singleton.uILibrary.gallerySlide, AudioManager_02.Singleton.menuButtonAudioSource, 1f, Random.Range(0.9f, 1.1f));
            UpdateScrolling();
        }
        else if(!content[focus].enteringSeed && input > inputCutoff && !cdRight)
        {
            StartCoroutine(SwipeRight());
            AudioManager_02.Singleton.PlayOneShot(AudioManager_02.Singleton.uILibrary.gallerySlide, AudioManager_02.Singleton.menuButtonAudioSource, 1f, Random.Range(0.8f, 1.2f));
            UpdateScrolling();
        }
        // Apply the snapping calculations
        contentParent.anchoredPosition = Vector2.SmoothDamp(contentParent.anchoredPosition, targetPosition, ref smoothingRef, smoothingTime, Mathf.Infinity, myDeltaTime / 1000);
    }

    // A live update, works well for controller input, might work with mouse input, does nothing for M1
    public void UpdateScrolling()
    {
        ResetContent();

        // Recomputed from the fresh count, so the target follows any added or removed slot.
        targetPosition = CalculateSnapPosition(focus, content.Count, elementDistance);
        buttons.UpdateButtons(content[focus].gameObject);
    }

    // A live update, works well for controller input, might work with mouse input, does nothing for M1
    public void UpdateScrolling(bool resetContent)
    {
        // Pass false after InitializeWorldSlots, which has already filled content; destroyed
        // children may still be listed until the frame ends.
        if(resetContent)
            ResetContent();

        targetPosition = CalculateSnapPosition(focus, content.Count, elementDistance);
        buttons.UpdateButtons(content[focus].gameObject);
    }

    // This is extracted from UpdateScrolling to immediately teleport to the focused element's position post-deletion
    void SnapToFocus()
    {
        targetPosition = CalculateSnapPosition(focus, content.Count, elementDistance);
        // Sets the position directly; targetPosition is also updated, so the next SmoothDamp stays
        // put.
        contentParent.anchoredPosition = targetPosition;
    }

    // A hard reset to a specific element on the scroll bar. Compare to SnapToFocus, which resets to current focus.
    void RefocusToElement(int element)
    {
        ResetContent();
        // Deselect all GAMEOBJECTS. This is here for a bug where previously selected buttons would remain selected.
         foreach (GalleryInteractable obj in content)
        {
            obj.Deselect();
        }
        // element must be within content; there is no clamping here.
        focus = element;
        // Also within that bug fix: select only the specific GAMEOBJECT we know is selected.
        content[focus].Select();
        targetPosition = CalculateSnapPosition(focus, content.Count, elementDistance);
        contentParent.anchoredPosition = targetPosition;
        buttons.UpdateButtons(content[focus].gameObject);
    }

    // This function is usually quite difficult to understand
    // Every odd element will instantly jump to target location
    // Every even element will instantly jump to the location between the two middle elements
    Vector2 CalculateSnapPosition(int index, int elementCount, float spacing)
    {
        Vector2 result;
        // Odd count, 5 slots at spacing 100: start is -2, so index 0 gives 200, index 2 gives 0
        // and index 4 gives -200.
        if(elementCount % 2 == 1)
        {
            int start = -(elementCount / 2);
            int indexAdjusted = start + index;
            result = new Vector2(-spacing * (indexAdjusted), 0);
        }
        else
        {
            int start = -(elementCount / 2);
            int indexAdjusted = start + index;

            // Even count, 4 slots at spacing 100: start is -2, so index 0 gives 150, index 1 gives
            // 50 and index 3 gives -150, centred between the middle pair.
            result = new Vector2(-spacing * (indexAdjusted + 1) + (spacing / 2), 0);
        }
        return result;
    }

    IEnumerator SwipeLeft()
    {
        cdLeft = true;
        content[focus].Deselect();
        if (!invertSwipeDirection)
        {
            // Focus is clamped at both ends, so a swipe past the edge keeps the current slot but
            // still starts the cooldown.
            if (focus > 0)
                focus--;
        }
        else
        {
            if (focus < content.Count - 1)
                focus++;
        }
        content[focus].Select();

        float msCounter = 0f;
        // Counts frame times measured by Update, so the 0.2 s cooldown lasts just as long when
        // timeScale is 0.
        while (msCounter / 1000 < swipeCD)
        {
            msCounter += myDeltaTime;
            yield return null;
        }
        cdLeft = false;
    }

    IEnumerator SwipeRight()
    {
        cdRight = true;
        content[focus].Deselect();
        if (!invertSwipeDirection)
        {
            if (focus < content.Count - 1)
                focus++;
        }
        else
        {
            if (focus > 0)
                focus--;
        }
        content[focus].Select();

        float msCounter = 0f;
        while (msCounter / 1000 < swipeCD)
        {
            msCounter += myDeltaTime;
            yield return null;
        }
        cdRight = false;
    }

    // The heft of this function: destroys all existing objects, and spawns correct ones from active save file
    public void InitializeWorldSlots()
    {
        // With no saved worlds, existing children are left in place instead of being replaced with
        // nothing.
        if(GlobalGameManager.currentSaveGame.savedWorlds.Count < 1)
            return;

        // Destruct content gameobjects
        List<GameObject> cTemp = new List<GameObject>();
        foreach (RectTransform child in contentParent)
            cTemp.Add(child.gameObject);
        for(int i = 0; i < cTemp.Count; i++)
        {
            // Detached first so the child count and foreach over contentParent stop seeing it,
            // since Destroy only takes effect at the end of the frame.
            cTemp[i].transform.SetParent(null);
            Destroy(cTemp[i]);
        }

        // Initialize world slots
        int wIndex = 0;
        content.Clear();
        foreach(World selectedWorld in GlobalGameManager.currentSaveGame.savedWorlds)
        {
            GameObject slot = Instantiate(slotPrefab);
            RectTransform newTransform = slot.GetComponent<RectTransform>();
            newTransform.SetParent(contentParent, false);
            newTransform.SetSiblingIndex(newTransform.parent.childCount - 1);
            GalleryInteractable temp = slot.GetComponent<GalleryInteractable>();
            temp.worldIndex = wIndex;
            // A null entry in savedWorlds becomes an EmptySlot rather than being skipped, so slot
            // indexes keep matching world indexes.
            if(GlobalGameManager.currentSaveGame.savedWorlds[temp.worldIndex] != null)
                temp.bType = GalleryInteractable.ButtonType.OccupiedSlot;
            else    
                temp.bType = GalleryInteractable.ButtonType.EmptySlot;
            content.Add(temp);
            wIndex++;
        }
        ColorizeModels();
    }

    public void DeleteCurrent()
    {
        // Saved worlds and slots share indexes, so focus names the world to remove.
        GlobalGameManager.currentSaveGame.savedWorlds.RemoveAt(focus);
        // The last map gives way to an empty slot, as in a new save, so the slots are rebuilt.
        if(GlobalGameManager.currentSaveGame.savedWorlds.Count < 1)
            GlobalGameManager.currentSaveGame.savedWorlds.Add(null);
        InitializeWorldSlots();
        // Steps back so focus still names a slot after the list shrinks by one.
        if(focus > 0)
            focus--;
        
        UpdateScrolling(false);
        GlobalGameManager.Save();
    }

    public void AddWorldSlot()
    {
        GameObject slot = Instantiate(slotPrefab);
        RectTransform newTransform = slot.GetComponent<RectTransform>();
        newTransform.SetParent(contentParent, false);
        // Inserted ahead of the last child, so any trailing element stays at the end.
        newTransform.SetSiblingIndex(newTransform.parent.childCount - 2);
        GalleryInteractable temp = slot.GetComponent<GalleryInteractable>();
        // Points at the last saved world, so a world must already be added before this runs.
        temp.worldIndex = GlobalGameManager.currentSaveGame.savedWorlds.Count - 1;
        temp.bType = GalleryInteractable.ButtonType.EmptySlot;
        RefocusToElement(focus);
        GlobalGameManager.Save();
    }

    public void ColorizeModels()
    {
        foreach(GalleryInteractable g in content)
        {
            if(g.modelRenderer != null)
            {
                // Only a full four-colour scheme is applied; any other count shows grey.
                if(g.bType == GalleryInteractable.ButtonType.OccupiedSlot && GlobalGameManager.currentSaveGame.savedWorlds[g.worldIndex].ColorScheme.Count == 4)
                {
                    Utility.SetTriplanarColors(g.modelRenderer.material, GlobalGameManager.currentSaveGame.savedWorlds[g.worldIndex].ColorScheme);
                }
                else
                {
                    Utility.SetTriplanarColors(g.modelRenderer.material, Color.grey, Color.grey, Color.grey, Color.grey, Color.grey);
                }
            }
        }
    }
}
