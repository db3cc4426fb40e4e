/*
 * Presents saved worlds as a horizontal row of slots, creating one slot for each saved world.
 * content follows the sibling order of contentParent's children, and the horizontal menu axis
 * moves focus under a separate cooldown for each direction. Each move rebuilds content, recolours
 * the slot models, retargets the snap position that centres the focused slot, and refreshes the
 * context buttons. Every frame the row eases toward that position, using frame times measured by
 * its own Stopwatch.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WorldScroller : MonoBehaviour
{
    [Tooltip("The distance between two elements in content. Used to calculate snapping position.")]
    public float elementDistance;
    public RectTransform contentParent;
    public ContextButtons buttons;
    public GameObject slotPrefab;

    [HideInInspector]
    public List<GalleryInteractable> content;
    public int focus;
    public bool invertSwipeDirection;

    private Vector2 smoothingRef;
    private Vector2 targetPosition;
    private float smoothingTime = 0.3f;

    private bool cdLeft = false;
    private bool cdRight = false;
    private float swipeCD = 0.4f; //CD in Seconds after swiping to avoid false inputs
    private float inputCutoff = 0.4f;

    /// <summary>
    /// Stopwatch times are real time, so scrolling and the swipe cooldown ignore Time.timeScale; on
    /// the first frame the watch has not run, giving a delta of zero.
    /// </summary>
    private Stopwatch myWatch = new Stopwatch();
    private float myDeltaTime;
    // Start is called before the first frame update
    private void Start()
    {
       // The list must exist before InitializeWorldSlots, whose ResetContent clears and refills
       // it.
       content = new List<GalleryInteractable>();
        smoothingRef = Vector2.zero;

       InitializeWorldSlots();

        RefocusToElement(focus);
        // The starting focus is the serialized focus value.
        content[focus].Select();
    }

    private void ResetContent()
    {
        content.Clear();
        foreach(RectTransform rect in contentParent)
        {
            content.Add(rect.GetComponent<GalleryInteractable>());
        }

        ColorizeModels();
    }

    // Update is called once per frame
    void Update()
    {
        myDeltaTime = myWatch.ElapsedMilliseconds;
        myWatch.Reset();
        myWatch.Start();

        // Raw input of the horizontal menu axis is compared against inputCutoff so small stick
        // drift is ignored.
        float horizontalInput = Input.GetAxisRaw("MenuHorizontal");
        // A focused slot that is entering a seed blocks navigation. StartCoroutine runs the swipe
        // up to its first yield immediately, so focus has already moved when UpdateScrolling runs.
        if (!content[focus].enteringSeed && horizontalInput < -inputCutoff && !cdLeft)
        {
            StartCoroutine(SwipeLeft());
            AudioManager_02.Singleton.PlayOneShot(AudioManager_02.Singleton.uILibrary.gallerySlide, 1f, UnityEngine.Random.Range(0.9f,1.1f));
            UpdateScrolling();
        }
        else if (!content[focus].enteringSeed && horizontalInput > inputCutoff && !cdRight)
        {
            StartCoroutine(SwipeRight());
            AudioManager_02.Singleton.PlayOneShot(AudioManager_02.Singleton.uILibrary.gallerySlide, 1f, UnityEngine.Random.Range(0.8f, 1.2f));
            UpdateScrolling();
        }

        // The Stopwatch delta is in milliseconds and is divided by 1000 to give SmoothDamp
        // seconds.
        contentParent.anchoredPosition = Vector2.SmoothDamp(contentParent.anchoredPosition, targetPosition, ref smoothingRef, smoothingTime, float.PositiveInfinity, myDeltaTime/1000);

    }

    private void UpdateScrolling()
    {
        // Rebuilding content on every move also reapplies model colours through ResetContent.
        ResetContent();
        targetPosition = CalculateSnapPosition(focus, content.Count, elementDistance);
        buttons.UpdateButtons(content[focus].gameObject);
    }

    private void RefocusToElement(int element)
    {
        ResetContent();

        foreach(GalleryInteractable obj in content)
        {
            obj.Deselect();
        }

        focus = element;
        content[focus].Select();
        targetPosition = CalculateSnapPosition(focus, content.Count, elementDistance);

        // Unlike UpdateScrolling, refocusing jumps straight to the snap position without easing.
        contentParent.anchoredPosition = targetPosition;
        buttons.UpdateButtons(content[focus].gameObject);
    }

    private Vector2 CalculateSnapPosition(int index, int elementCount, float spacing)
    {
        Vector2 position;

        // Example with spacing s: with 5 elements, index 0 gives x = 2s and index 2 gives 0; with
        // 4 elements, index 0 gives 1.5s and index 3 gives -1.5s, so the focused element is
        // centred either way.
        if(elementCount % 2 == 1)
        {
            int center = - (elementCount / 2);
            int indexAdjusted = center + index;
            position = new Vector2(-spacing * indexAdjusted, 0);
        }
        else
        {
            int center = -(elementCount / 2);
            int indexAdjusted = center + index;
            position = new Vector2(-spacing * (indexAdjusted+1) +  spacing/2,0);
        }

        

        return position;
    }

    IEnumerator SwipeLeft()
    {
        cdLeft = true;
        content[focus].Deselect();
        // Focus is clamped at both ends; invertSwipeDirection swaps which way left moves it.
        if (!invertSwipeDirection)
        {
            if (focus > 0)
            {
                focus--;
            }           
        }
        else
        {
            if (focus < content.Count-1)
            {
                focus++;
            }
        }
        content[focus].Select();

        //CD
        float msCounter = 0;
        // The cooldown adds up measured frame times until swipeCD seconds have passed. Only this
        // direction's flag is held, so the opposite direction stays available.
        while (msCounter / 1000  < swipeCD)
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
            {
                focus++;
            }          
        }
        else
        {
            if (focus > 0)
            {
                focus--;
            }
        }
        content[focus].Select();
        //CD
        float msCounter = 0;
        while (msCounter / 1000  < swipeCD)
        {
            msCounter += myDeltaTime;
            yield return null;
        }

        cdRight = false;
    }

    private void InitializeWorldSlots()
    {
        // With no saved worlds no slot is created; Start's RefocusToElement still rebuilds
        // content.
        if (GlobalGameManager.currentSaveGame.savedWorlds.Count < 1)
        {
            return;
        }

        int i = 0;

        foreach(World instance in GlobalGameManager.currentSaveGame.savedWorlds)
        {
            GameObject worldSlot = Instantiate(slotPrefab);
            RectTransform slotRect = worldSlot.GetComponent<RectTransform>();

            slotRect.SetParent(contentParent, false);
            // SetParent puts the slot last; moving it to childCount - 2 places it before the child
            // that was last, which stays at the end.
            slotRect.SetSiblingIndex(slotRect.parent.childCount - 2);

            GalleryInteractable slotInteractable = worldSlot.GetComponent<GalleryInteractable>();
            slotInteractable.worldIndex = i;

            // Null entries in savedWorlds become empty slots; all others are occupied.
            if(GlobalGameManager.currentSaveGame.savedWorlds[slotInteractable.worldIndex] != null)
            {
                slotInteractable.bType = GalleryInteractable.ButtonType.OccupiedSlot;
            }
            else
            {
                slotInteractable.bType = GalleryInteractable.ButtonType.EmptySlot;
            }

            i++;
        }

        ResetContent();
    }

    public void AddWorldSlot()
    {
        GameObject worldSlot = Instantiate(slotPrefab);
        RectTransform slotRect = worldSlot.GetComponent<RectTransform>();

        slotRect.SetParent(contentParent, false);
        slotRect.SetSiblingIndex(slotRect.parent.childCount - 2);

        GalleryInteractable slotInteractable = worldSlot.GetComponent<GalleryInteractable>();
        // Points at the last entry of savedWorlds, so that entry must already exist when this is
        // called.
        slotInteractable.worldIndex = GlobalGameManager.currentSaveGame.savedWorlds.Count - 1;
        slotInteractable.bType = GalleryInteractable.ButtonType.EmptySlot;

        // Rebuilds content so the new slot is included, then saves.
        RefocusToElement(focus);
        GlobalGameManager.Save();
    }

    public void ColorizeModels()
    {
        foreach(GalleryInteractable obj in content)
        {
            if(obj.modelRenderer != null)
            {
                // Only occupied slots whose world has exactly four scheme colours get those
                // colours; all others are painted grey.
                if (obj.bType == GalleryInteractable.ButtonType.OccupiedSlot
                    && GlobalGameManager.currentSaveGame.savedWorlds[obj.worldIndex].ColorScheme.Count == 4)
                {
                        Utility.SetTriplanarColors(obj.modelRenderer.material, GlobalGameManager.currentSaveGame.savedWorlds[obj.worldIndex].ColorScheme);
                }
                else
                {
                    Utility.SetTriplanarColors(obj.modelRenderer.material, UnityEngine.Color.grey,
                                                                           UnityEngine.Color.grey,
                                                                           UnityEngine.Color.grey,
                                                                           UnityEngine.Color.grey,
                                                                           UnityEngine.Color.grey);
                }
            }           
        }
    }
}
