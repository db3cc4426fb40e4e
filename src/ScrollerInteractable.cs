/*
 * Switches the attached Image between selectedColor and defaultColor, starting at defaultColor
 * from Awake; it expects an Image on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollerInteractable : MonoBehaviour
{
    public Color selectedColor;
    public Color defaultColor;
    Image img;

    void Awake()
    {
        img = GetComponent<Image>();
        Deselect();
    }

    public void Select()
    {
        img.color = selectedColor;
    }

    public void Deselect()
    {
        img.color = defaultColor;
    }
}
