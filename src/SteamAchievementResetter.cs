/*
 * Pressing N while Steam is initialized wipes all stats and, because of the true argument,
 * achievements too, then stores the result and logs each call's boolean.
 */
using UnityEngine;

using Steamworks;

public class SteamAchievementResetter : MonoBehaviour
{
    void Update()
    {
        if (SteamManager.Initialized)
        {
            if (Input.GetKeyDown(KeyCode.N))
            {
                Debug.Log("Reset Stats: " + SteamUserStats.ResetAllStats(true));
                Debug.Log("Store Stats: " + SteamUserStats.StoreStats());
            }
        }
    }
}
