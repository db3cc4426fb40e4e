/*
 * Destroys whichever GameObject is passed to Dismiss, which need not be this component's own.
 */
using UnityEngine;

public class DismissButton : MonoBehaviour
{
    public void Dismiss(GameObject obj)
    {
        Destroy(obj);
    }
}
