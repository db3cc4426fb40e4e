// Stand-in for the Steamworks.NET SteamManager helper script: starts the (stand-in) Steam API in Awake and pumps its callbacks in Update.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager s_instance;

    // True only while a SteamManager exists and SteamAPI.Init() succeeded (the stand-in client is running).
    public static bool Initialized
    {
        get { return s_instance != null && SteamServerStandIn.Active; }
    }

    private void Awake()
    {
        s_instance = this;
        if (!SteamServerStandIn.Active) { SteamAPI.Init(); }
    }

    private void Update()
    {
        if (s_instance == this && Initialized) { SteamAPI.RunCallbacks(); }
    }

    private void OnDestroy()
    {
        if (s_instance != this) { return; }
        s_instance = null;
        SteamAPI.Shutdown();
    }
}
