/*
 * Logs the Steam user's display name once at startup when Steam is initialized.
 */
using Steamworks;
using UnityEngine;

public class SteamTest : MonoBehaviour
{
    private void Start()
    {
        if (SteamManager.Initialized)
        {
            string name = SteamFriends.GetPersonaName();
            Debug.Log(name);
        }
    }
}
