/*
 * Spawns notification prefabs, picked by list index, under targetTransform.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NotificationDispatcher : MonoBehaviour
{
    public List<GameObject> notifications;

    public RectTransform targetTransform;


    /// <summary>
    /// Selects the notification's first child Button, so that prefab must contain one.
    /// </summary>
    public void InstantiateNotification(int index)
    {
        EventSystem.current.SetSelectedGameObject(Instantiate(notifications[index], targetTransform, false).GetComponentInChildren<Button>().gameObject);
    }

    /// <summary>
    /// Selects nothing; the copy is destroyed after time seconds.
    /// </summary>
    public void InstantiateNotification(int index, float time)
    {
        Destroy(Instantiate(notifications[index], targetTransform, false), time);
    }

}
