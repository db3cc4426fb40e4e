/*
 * Handles the game's Steam achievements, stat counters and the local player's entries on two
 * leaderboards, one for high scores and one for combos. Awake registers the first instance as
 * Singleton and, only when Steam is initialized, creates the CallResult handlers; Start then looks
 * both boards up. Each board runs the same asynchronous chain: find the board, keep its handle,
 * download the local user's entry and copy it into a public field that UI scripts poll every
 * frame. Submitting a score uploads it, and once Steam confirms, the entry is downloaded again so
 * those fields stay current.
 */
using Steamworks;
using UnityEngine;


public class SteamIntegration : MonoBehaviour
{
    #region STATIC REFERENCE

    private static SteamIntegration singleton;

    public static SteamIntegration Singleton
    {
        get
        {
            return singleton;
        }
    }

    #endregion

    // Set to the game's Steam app id.
    private const uint SteamAppId = 0;

    #region LEADERBOARDING

    #region HIGHSCORE LEADERBOARD
    /// <summary>
    /// Board handle from the find callback; Submit and Download both use it, so it holds its
    /// default value until the find succeeds.
    /// </summary>
    SteamLeaderboard_t highscoreLeaderboard;
    SteamLeaderboardEntries_t highscoreLeaderboardEntries;

    /// <summary>
    /// The local user's row, filled by OnHighscoreLeaderboardEntryDownloaded and read each frame by
    /// UIHighscoreDisplay and UIHighscoreRank. Until a download completes it is the default struct,
    /// whose score of 0 makes those scripts fall back to local or no-rank text.
    /// </summary>
    public LeaderboardEntry_t currentHighscoreEntry;

    /// <summary>
    /// One CallResult per kind of request; each sends Steam's reply for the handle given to Set
    /// into its On... method.
    /// </summary>
    Steamworks.CallResult<LeaderboardFindResult_t> OnHighscoreLeaderboardFindResultCallResult;
    Steamworks.CallResult<LeaderboardScoresDownloaded_t> OnHighscoreLeaderboardScoresDownloadedCallResult;
    Steamworks.CallResult<LeaderboardScoreUploaded_t> OnHighscoreLeaderboardScoreUploadedCallResult;

    #endregion

    #region COMBO LEADERBOARD
    /// <summary>
    /// Mirrors the high-score fields above for the combo board, read by UIComboRank and
    /// UIComboScoreDisplay.
    /// </summary>
    SteamLeaderboard_t comboLeaderboard;
    public LeaderboardEntry_t currentComboEntry;
    SteamLeaderboardEntries_t comboLeaderboardEntries;

    CallResult<LeaderboardFindResult_t> OnComboLeaderboardFindResultCallResult;
    CallResult<LeaderboardScoresDownloaded_t> OnComboLeaderboardScoresDownloadedCallResult;
    CallResult<LeaderboardScoreUploaded_t> OnComboLeaderboardScoreUploadedCallResult;
    #endregion

    #endregion

    #region ON AWAKE
    private void Awake()
    {
        // The singleton is claimed before the Steam check, so Singleton is non-null even offline;
        // the UI scripts read it every frame.
        if (singleton == null)
        {
            singleton = this;
        }

        // Offline, the CallResults stay null; every later path that uses them either sits behind
        // the same check or runs only from their callbacks.
        if (!SteamManager.Initialized) { return; }

        // True means Steam will relaunch the game through its client, so this copy quits.
        if (SteamAPI.RestartAppIfNecessary((AppId_t)SteamAppId))
        {
            GlobalGameManager.Quit();
        }

        // Loads the user's stats and achievements, which GetStat, SetStat and SetAchievement below
        // work on.
        SteamUserStats.RequestCurrentStats();

        #region HIGHSCORE INITIALIZATION
         OnHighscoreLeaderboardFindResultCallResult = Steamworks.CallResult<Steamworks.LeaderboardFindResult_t>.Create(OnHighscoreLeaderboardFindResult);
         OnHighscoreLeaderboardScoresDownloadedCallResult = Steamworks.CallResult<Steamworks.LeaderboardScoresDownloaded_t>.Create(OnHighscoreLeaderboardEntryDownloaded);
         OnHighscoreLeaderboardScoreUploadedCallResult = Steamworks.CallResult<Steamworks.LeaderboardScoreUploaded_t>.Create(OnHighscoreLeaderboardScoreUploaded);
        #endregion

        #region COMBO INITIALIZATION
        OnComboLeaderboardFindResultCallResult = CallResult<LeaderboardFindResult_t>.Create(OnComboLeaderboardFindResult);
        OnComboLeaderboardScoresDownloadedCallResult = CallResult<LeaderboardScoresDownloaded_t>.Create(OnComboLeaderboardEntryDownloaded);
        OnComboLeaderboardScoreUploadedCallResult = CallResult<LeaderboardScoreUploaded_t>.Create(OnComboLeaderboardScoreUploaded);
        #endregion
    }
    #endregion

    /// <summary>
    /// Start follows Awake, so the CallResults exist before these lookups begin.
    /// </summary>
    private void Start()
    {
        #region HIGHSCORE FINDER INITIALIZATION

        GetHighscoreLeaderboard();

        #endregion

        #region COMBO FINDER INITIALIZATION

        GetComboLeaderboard();

        #endregion

    }

    private void OnApplicationQuit()
    {
        if(SteamManager.Initialized)
        {
            SteamAPI.Shutdown();
        }   
    }



    #region HIGHSCORE LEADERBOARD INTERACTION

    private void GetHighscoreLeaderboard()
    {
        if (!SteamManager.Initialized) { return; }

        // The board is found by name; the reply comes later through
        // OnHighscoreLeaderboardFindResult.
        SteamAPICall_t handle = SteamUserStats.FindLeaderboard("HIGHSCORE_02");
        OnHighscoreLeaderboardFindResultCallResult.Set(handle);
    }

    private void OnHighscoreLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        // A flag of 0 means no board by that name; the handle then stays unset and no download
        // follows.
        if(pCallback.m_bLeaderboardFound != 0)
        {
            highscoreLeaderboard = pCallback.m_hSteamLeaderboard;
            DownloadHighscore();
        }
    }

    void OnHighscoreLeaderboardEntryDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        // Index 0 is the single row requested by DownloadHighscore; no detail values are read.
        highscoreLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;
        SteamUserStats.GetDownloadedLeaderboardEntry(highscoreLeaderboardEntries, 0, out currentHighscoreEntry, null, 0);
    }

    void OnHighscoreLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
    {
        // Downloads again so currentHighscoreEntry shows the kept score and the new rank.
        DownloadHighscore();
    }

    void DownloadHighscore()
    {
        // A one-element array with the local user's ID, so the download returns at most that
        // user's row.
        CSteamID[] tempUserID = new CSteamID[] { SteamUser.GetSteamID() };
        SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntriesForUsers(highscoreLeaderboard, tempUserID, tempUserID.Length);
        OnHighscoreLeaderboardScoresDownloadedCallResult.Set(handle);
    }

    public void SubmitHighscore(int newHighscore)
    {
        if (!SteamManager.Initialized) { return; }

        // KeepBest keeps the higher score: with 120 stored, submitting 90 leaves 120, submitting
        // 150 stores 150.
        SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(highscoreLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, newHighscore, null, 0);
        OnHighscoreLeaderboardScoreUploadedCallResult.Set(handle);
    }

    #endregion

    #region COMBO LEADERBOARD INTERACTION

    /// <summary>
    /// The same chain as the high-score board, using the combo board and fields.
    /// </summary>
    private void GetComboLeaderboard()
    {
        if (!SteamManager.Initialized) { return; }

        SteamAPICall_t handle = SteamUserStats.FindLeaderboard("COMBO_02");
        OnComboLeaderboardFindResultCallResult.Set(handle);
    }

    private void OnComboLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        if (pCallback.m_bLeaderboardFound != 0)
        {
            comboLeaderboard = pCallback.m_hSteamLeaderboard;
            DownloadCombo();
        }
    }

    void OnComboLeaderboardEntryDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        comboLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;
        SteamUserStats.GetDownloadedLeaderboardEntry(comboLeaderboardEntries, 0, out currentComboEntry, null, 0);
    }

    void OnComboLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
    {
        DownloadCombo();
    }

    void DownloadCombo()
    {
        CSteamID[] tempUserID = new CSteamID[] { SteamUser.GetSteamID() };
        SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntriesForUsers(comboLeaderboard, tempUserID, tempUserID.Length);
        OnComboLeaderboardScoresDownloadedCallResult.Set(handle);
    }

    public void SubmitCombo(int newCombo)
    {
        if (!SteamManager.Initialized) { return; }

        SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(comboLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, newCombo, null, 0);
        OnComboLeaderboardScoreUploadedCallResult.Set(handle);
    }

    #endregion



    #region ACHIEVEMENT CALLS
    /// <summary>
    /// Each ACH_ method unlocks one achievement by its API name through UnlockAchievement and
    /// shares its Steam guard.
    /// </summary>
    public void ACH_Spread()
    {
        UnlockAchievement("ACH_SPREAD");
    }

    public void ACH_Creator()
    {
        UnlockAchievement("ACH_CREATOR");
    }

    public void ACH_Monk()
    {
        UnlockAchievement("ACH_MONK");
    }

    public void ACH_Psycho()
    {
        UnlockAchievement("ACH_PSYCHO");
    }

    public void ACH_Greedy()
    {
        UnlockAchievement("ACH_GREEDY");
    }

    public void ACH_Close()
    {
        UnlockAchievement("ACH_CLOSE");
    }

    public void ACH_Awesome()
    {
        UnlockAchievement("ACH_AWESOME");
    }

    public void ACH_Olymp()
    {
        UnlockAchievement("ACH_OLYMP");
    }

    public void ACH_Grizzly()
    {
        UnlockAchievement("ACH_GRIZZLY");
    }

    public void ACH_Explorer()
    {
        UnlockAchievement("ACH_EXPLORER");
    }

    public void ACH_Adventurer()
    {
        UnlockAchievement("ACH_ADVENTURER");
    }

    public void ACH_Dora()
    {
        UnlockAchievement("ACH_DORA");
    }

    public void ACH_Combo()
    {
        UnlockAchievement("ACH_COMBO");
    }

    public void ACH_Pathfinder()
    {
        UnlockAchievement("ACH_PATHFINDER");
    }

    public void ACH_Cheater()
    {
        UnlockAchievement("ACH_CHEATER");
    }

    public void ACH_Nlives()
    {
        UnlockAchievement("ACH_NLIVES");
    }

    public void ACH_Ouch()
    {
        UnlockAchievement("ACH_OUCH");
    }

    public void ACH_Stop()
    {
        UnlockAchievement("ACH_STOP");
    }

    public void ACH_Cake()
    {
        UnlockAchievement("ACH_CAKE");
    }

    public void ACH_Beginner()
    {
        UnlockAchievement("ACH_BEGINNER");
    }

    public void ACH_Star()
    {
        UnlockAchievement("ACH_STAR");
    }

    public void ACH_Expert()
    {
        UnlockAchievement("ACH_EXPERT");
    }

    public void ACH_Getalife()
    {
        UnlockAchievement("ACH_GETALIFE");
    }

    public void ACH_Blackout()
    {
        UnlockAchievement("ACH_BLACKOUT");
    }
    #endregion






    #region STATS CALLS
    /// <summary>
    /// Each STAT_ method adds 1 to one integer stat through IncrementStat.
    /// </summary>
    public void STAT_ExploredMaps()
    {
        IncrementStat("STAT_EXPLORED_MAPS", 1);
    }

    public void STAT_Crashes()
    {
        IncrementStat("STAT_CRASHES", 1);
    }
    #endregion




    #region INNER WORKING METHODS
    /// <summary>
    /// Read, add, write: with STAT_CRASHES at 7, GetStat gives 7, SetStat writes 8 and StoreStats
    /// sends it; the last call reloads stats from Steam.
    /// </summary>
    void IncrementStat(string statName, int amount)
    {
        if (!SteamManager.Initialized) { return; }

        int steamResult = 0;
        SteamUserStats.GetStat(statName, out steamResult);
        SteamUserStats.SetStat(statName, steamResult + amount);
        SteamUserStats.StoreStats();
        SteamUserStats.RequestCurrentStats();
    }

    void UnlockAchievement(string achievementName)
    {
        if (!SteamManager.Initialized) { return; }

        // SetAchievement changes the local copy; StoreStats sends it to Steam.
        SteamUserStats.SetAchievement(achievementName);
        SteamUserStats.StoreStats();
    }
    #endregion
}
