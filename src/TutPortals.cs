/*
 * After each enable, ignores input for one second, then shows gotIt; any key or the ResetPlayer
 * button then resets the player and returns to the game.
 */
using System.Collections;
using UnityEngine;

public class TutPortals : MonoBehaviour
{
    [SerializeField]
    private GameObject gotIt;
    bool locked = true;

    private void OnEnable()
    {
        gotIt.SetActive(false);
        // Reset on every enable, so each showing gets its own one-second delay.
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
                LocalGameManager.Singleton.ResetPlayer();
                TutorialManager.Singleton.BackToGame();
            }
        }
    }
}
