/*
 * Uses the same one-second lock as the first-crash panel; once unlocked, any key resets the player
 * and closes the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutHowTo : MonoBehaviour
{
    [SerializeField]
    private GameObject gotIt;

    private bool locked = true;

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
                // The player is reset before BackToGame hides the canvas and saves.
                LocalGameManager.Singleton.ResetPlayer();
                TutorialManager.Singleton.BackToGame();

            }
        }
    }
}
