/*
 * Locks the first-crash tutorial panel for one second, then moves to the how-to panel on the next
 * key press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutFirstCrash : MonoBehaviour
{
    [SerializeField]
    private GameObject gotIt;

    private bool locked = true;

    /// <summary>
    /// Runs on every showing, so the lock and hidden prompt reset each time; Unity stops the
    /// coroutine when the object is disabled.
    /// </summary>
    private void OnEnable()
    {
        gotIt.SetActive(false);
        locked = true;
        StartCoroutine(TimerToUnlock());
    }

    IEnumerator TimerToUnlock()
    {
        yield return new WaitForSeconds(1f);
        gotIt.SetActive(true);
        locked = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!locked)
        {
            if (Input.GetButtonDown("ResetPlayer") || Input.anyKeyDown)
            {
                TutorialManager.Singleton.HowTo();
            }
        }
    }
}
