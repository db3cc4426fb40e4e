/*
 * Base for context-button panels; UpdateButtons does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class ContextButtons : MonoBehaviour
{
    public virtual void UpdateButtons(GameObject focusObj) {}
}
