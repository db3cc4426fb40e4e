/*
 * One gallery slot: its button type, the savedWorlds index it stands for and a seed-entry flag,
 * plus an Image tinted between two colors by Select and Deselect.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryInteractable : MonoBehaviour
{
    public enum ButtonType {NewWorld, OccupiedSlot, EmptySlot, Quit, Settings};
    public ButtonType bType;

    public Color selectedColor;
    public Color defaultColor;

    public MeshRenderer modelRenderer;
    Image img;

    /// <summary>
    /// Index into the save's savedWorlds list, filled in when the scroller builds the slots.
    /// </summary>
    [HideInInspector] public int worldIndex;
    public bool enteringSeed;

    void Awake()
    {
        img = GetComponent<Image>();
        // Every slot starts in defaultColor; slots without an Image skip tinting.
        Deselect();
    }

    public void Select()
    {
        if(img != null)
            img.color = selectedColor;
    }

    public void Deselect()
    {
        if(img != null)
            img.color = defaultColor;
    }
}
