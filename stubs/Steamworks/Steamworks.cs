// Stand-in for the Steamworks.NET API (no Steam client on this machine): the calls src/ makes, backed by an in-memory "server".
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public static explicit operator AppId_t(uint value) { return new AppId_t(value); }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public override string ToString() { return m_SteamID.ToString(); }
    }

    // Handle of an asynchronous call; 0 is the invalid handle (the call was refused).
    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
    }

    /// <summary>
    /// This struct holds only rank and score, while Steam's entry also carries the user's ID, the
    /// detail count and a UGC handle, so code built on this stub cannot read who owns a row.
    /// </summary>
    public struct LeaderboardEntry_t
    {
        public int m_nGlobalRank;
        public int m_nScore;
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
    }

    /// <summary>
    /// This result is empty here, while Steam's reports success, the score, whether it changed and
    /// the new and previous global rank.
    /// </summary>
    public struct LeaderboardScoreUploaded_t
    {
    }

    internal interface IPendingCallResult { void Complete(ulong call, object result); }

    // Delivers the result of one asynchronous call to its handler during SteamAPI.RunCallbacks().
    public sealed class CallResult<T> : IPendingCallResult
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private readonly APIDispatchDelegate handler;
        private ulong call;

        private CallResult(APIDispatchDelegate handler) { this.handler = handler; }

        public static CallResult<T> Create(APIDispatchDelegate func) { return new CallResult<T>(func); }

        // Waits for this call instead of any earlier one; an invalid handle registers nothing.
        public void Set(SteamAPICall_t hAPICall)
        {
            call = hAPICall.m_SteamAPICall;
            if (call != 0) { SteamServerStandIn.Pending.Add(new KeyValuePair<ulong, IPendingCallResult>(call, this)); }
        }

        void IPendingCallResult.Complete(ulong completed, object result)
        {
            if (completed != call) { return; }
            call = 0;
            if (result is T typed) { handler?.Invoke(typed, false); }
            else { handler?.Invoke(default(T), true); }
        }
    }

    // Test switch for the stand-in client: nothing in the program sets Running.
    public static class SteamClientStandIn
    {
        public const ulong DefaultUser = 76561197960265728UL + 1;

        // Whether a Steam client is running; SteamAPI.Init() succeeds only then.
        public static bool Running;

        // The logged-in user; switch it to upload scores as other players.
        public static CSteamID User = new CSteamID(DefaultUser);

        public static void Reset()
        {
            Running = false;
            User = new CSteamID(DefaultUser);
            SteamServerStandIn.Clear();
        }
    }

    // In-memory state of the stand-in client and "server".
    internal static class SteamServerStandIn
    {
        internal sealed class Entry { public int Score; }
        internal sealed class Board { public string Name; public Dictionary<ulong, Entry> Entries = new Dictionary<ulong, Entry>(); }
        internal sealed class Row { public ulong User; public int Score, Rank; }

        internal static bool ApiInitialized;
        internal static readonly List<Board> Boards = new List<Board>();
        internal static readonly Dictionary<ulong, Row[]> Downloads = new Dictionary<ulong, Row[]>();
        internal static readonly Dictionary<ulong, object> Results = new Dictionary<ulong, object>();
        internal static readonly List<KeyValuePair<ulong, IPendingCallResult>> Pending = new List<KeyValuePair<ulong, IPendingCallResult>>();
        internal static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
        internal static readonly HashSet<string> Achievements = new HashSet<string>();
        private static ulong lastCall, lastDownload;

        internal static bool Active { get { return SteamClientStandIn.Running && ApiInitialized; } }

        internal static void Clear()
        {
            ApiInitialized = false;
            Boards.Clear(); Downloads.Clear(); Results.Clear(); Pending.Clear(); Stats.Clear(); Achievements.Clear();
            lastCall = 0; lastDownload = 0;
        }

        internal static SteamAPICall_t Post(object result)
        {
            Results[++lastCall] = result;
            return new SteamAPICall_t(lastCall);
        }

        internal static Board Find(SteamLeaderboard_t handle)
        {
            ulong index = handle.m_SteamLeaderboard;
            return index >= 1 && index <= (ulong)Boards.Count ? Boards[(int)index - 1] : null;
        }

        // 1 + number of entries with a higher score; 0 when the user has no entry.
        internal static int Rank(Board board, ulong user)
        {
            if (!board.Entries.TryGetValue(user, out Entry own)) { return 0; }
            int rank = 1;
            foreach (Entry other in board.Entries.Values) { if (other.Score > own.Score) { rank++; } }
            return rank;
        }

        internal static SteamLeaderboardEntries_t StoreDownload(Row[] rows)
        {
            Downloads[++lastDownload] = rows;
            return new SteamLeaderboardEntries_t(lastDownload);
        }

        internal static void RunCallbacks()
        {
            // Calls issued by the handlers themselves complete on the next run, like the next frame.
            var due = Pending.ToArray();
            Pending.Clear();
            foreach (var pending in due)
            {
                Results.TryGetValue(pending.Key, out object result);
                Results.Remove(pending.Key);
                pending.Value.Complete(pending.Key, result);
            }
        }
    }

    public static class SteamAPI
    {
        public static bool Init()
        {
            SteamServerStandIn.ApiInitialized = SteamClientStandIn.Running;
            return SteamServerStandIn.ApiInitialized;
        }

        public static void Shutdown() { SteamServerStandIn.ApiInitialized = false; }

        // The launch check refuses: the game is never started through the Steam client here.
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return true; }

        public static void RunCallbacks()
        {
            if (SteamServerStandIn.Active) { SteamServerStandIn.RunCallbacks(); }
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return SteamServerStandIn.Active ? SteamClientStandIn.User : new CSteamID(0);
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return SteamServerStandIn.Active ? Environment.UserName : "";
        }
    }

    public static class SteamUserStats
    {
        public static bool RequestCurrentStats() { return SteamServerStandIn.Active; }

        public static bool StoreStats() { return SteamServerStandIn.Active; }

        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            if (!SteamServerStandIn.Active || pchName == null) { return false; }
            SteamServerStandIn.Stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!SteamServerStandIn.Active || pchName == null) { return false; }
            SteamServerStandIn.Stats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            if (!SteamServerStandIn.Active || pchName == null) { return false; }
            pbAchieved = SteamServerStandIn.Achievements.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!SteamServerStandIn.Active || pchName == null) { return false; }
            SteamServerStandIn.Achievements.Add(pchName);
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!SteamServerStandIn.Active) { return false; }
            SteamServerStandIn.Stats.Clear();
            if (bAchievementsToo) { SteamServerStandIn.Achievements.Clear(); }
            return true;
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            if (!SteamServerStandIn.Active) { return SteamAPICall_t.Invalid; }
            var result = new LeaderboardFindResult_t();
            // The stand-in server has every non-empty board name; a board appears on first lookup.
            if (!string.IsNullOrEmpty(pchLeaderboardName))
            {
                int index = SteamServerStandIn.Boards.FindIndex(b => b.Name == pchLeaderboardName);
                if (index < 0)
                {
                    SteamServerStandIn.Boards.Add(new SteamServerStandIn.Board { Name = pchLeaderboardName });
                    index = SteamServerStandIn.Boards.Count - 1;
                }
                result.m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)index + 1);
                result.m_bLeaderboardFound = 1;
            }
            return SteamServerStandIn.Post(result);
        }

        /// <summary>
        /// The upload method and the score details are ignored, so every upload keeps the better
        /// score and an overwrite as with Steam's ForceUpdate never happens here.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            SteamServerStandIn.Board board = SteamServerStandIn.Find(hSteamLeaderboard);
            if (!SteamServerStandIn.Active || board == null) { return SteamAPICall_t.Invalid; }
            ulong user = SteamClientStandIn.User.m_SteamID;
            // KeepBest: a new entry, or a better score, replaces what the board holds.
            if (!board.Entries.TryGetValue(user, out SteamServerStandIn.Entry old) || nScore > old.Score)
            {
                board.Entries[user] = new SteamServerStandIn.Entry { Score = nScore };
            }
            return SteamServerStandIn.Post(new LeaderboardScoreUploaded_t());
        }

        // The requested users' entries (users without one are left out), best first.
        public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
        {
            SteamServerStandIn.Board board = SteamServerStandIn.Find(hSteamLeaderboard);
            if (!SteamServerStandIn.Active || board == null || prgUsers == null) { return SteamAPICall_t.Invalid; }
            // Rows are snapshots: later uploads do not change an already downloaded set.
            var rows = new List<SteamServerStandIn.Row>();
            // There is no cap on the user count here, while Steam accepts at most 100 users per
            // request.
            for (int i = 0; i < Math.Min(cUsers, prgUsers.Length); i++)
            {
                ulong user = prgUsers[i].m_SteamID;
                if (board.Entries.TryGetValue(user, out SteamServerStandIn.Entry entry) && !rows.Exists(r => r.User == user))
                {
                    rows.Add(new SteamServerStandIn.Row { User = user, Score = entry.Score, Rank = SteamServerStandIn.Rank(board, user) });
                }
            }
            rows.Sort((x, y) => x.Rank.CompareTo(y.Rank));
            return SteamServerStandIn.Post(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboardEntries = SteamServerStandIn.StoreDownload(rows.ToArray()),
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default(LeaderboardEntry_t);
            if (!SteamServerStandIn.Active
                || !SteamServerStandIn.Downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out var rows)
                || index < 0 || index >= rows.Length) { return false; }
            // pDetails is never filled, so score details read back as whatever the caller's array
            // already held.
            SteamServerStandIn.Row row = rows[index];
            pLeaderboardEntry = new LeaderboardEntry_t
            {
                m_nGlobalRank = row.Rank,
                m_nScore = row.Score,
            };
            return true;
        }
    }
}
