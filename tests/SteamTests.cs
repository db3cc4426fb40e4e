using System;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Steam (and the online highscore displays) behind SteamManager.Initialized, on the stand-in client that only these tests mark running.</summary>
public class SteamTests
{
    /// <summary>Marks the stand-in client running for the test; Dispose turns it off for the others.</summary>
    sealed class Online : IDisposable
    {
        public Online() { SteamClientStandIn.Running = true; }

        public void Dispose() { SteamClientStandIn.Reset(); }

        /// <summary>Loads the scene: the refused launch check quits, and the test goes on behind it; then the boards are found and the user's entries downloaded.</summary>
        public static void Load()
        {
            Scene.Load();
            Assert.True(Application.isQuitting);
            Application.isQuitting = false;
            Scene.Run("frames 3");
        }
    }

    /// <summary>The Text of the shown display T.</summary>
    static Text Shown<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>().GetComponent<Text>(); }

    /// <summary>What the scene printed (Debug.Log, exceptions) while action ran.</summary>
    static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    static bool Unlocked(string achievement) { SteamUserStats.GetAchievement(achievement, out bool unlocked); return unlocked; }

    static int Stat(string stat) { SteamUserStats.GetStat(stat, out int value); return value; }

    static LeaderboardEntry_t Highscore { get { return SteamIntegration.Singleton.currentHighscoreEntry; } }

    static LeaderboardEntry_t Combo { get { return SteamIntegration.Singleton.currentComboEntry; } }

    [Fact]
    public void ARunsHighscoreReachesTheLeaderboardAndComesBackAsTheShownRank()
    {
        using (new Online())
        {
            // SteamTest greets the user by persona name.
            Assert.Contains(SteamFriends.GetPersonaName(), Printed(Online.Load));
            // Another player is ahead on the board.
            SteamClientStandIn.User = new CSteamID(SteamClientStandIn.DefaultUser + 1);
            SteamIntegration.Singleton.SubmitHighscore(9000);
            Scene.Run("frames 2");
            SteamClientStandIn.User = new CSteamID(SteamClientStandIn.DefaultUser);

            Scene.Play();
            Scene.Game.AddBonusToRunScore(500f);
            Scene.Crash();
            // The next start of the game downloads the entry: the menu shows it and its rank.
            Online.Load();
            Assert.Equal("RANK #2", Shown<UIHighscoreRank>().text);
            Assert.Equal("500", Shown<UIHighscoreDisplay>().text);
        }
    }

    [Fact]
    public void SubmittingKeepsTheBest()
    {
        using (new Online())
        {
            Online.Load();
            SteamIntegration.Singleton.SubmitHighscore(800);
            SteamIntegration.Singleton.SubmitCombo(1200);
            Scene.Run("frames 2");
            SteamIntegration.Singleton.SubmitHighscore(300);
            SteamIntegration.Singleton.SubmitCombo(400);
            Scene.Run("frames 2");
            Assert.Equal(800, Highscore.m_nScore);
            Assert.Equal(1200, Combo.m_nScore);
            Assert.Equal("RANK #1", Shown<UIComboRank>().text);
            Assert.Equal("1200", Shown<UIComboScoreDisplay>().text);
        }
    }

    [Fact]
    public void ComboCompleteUnlocksAchievementsByComboAndRunScore()
    {
        using (new Online())
        {
            Online.Load();
            Scene.Play();
            Action<int> commit = combo => { Scene.Game.SetCurrentComboScore(combo); Scene.Game.ComboComplete(); };
            commit(999);
            Assert.False(Unlocked("ACH_COMBO"));
            commit(1000);
            Assert.True(Unlocked("ACH_COMBO"));
            Assert.False(Unlocked("ACH_PATHFINDER"));
            Assert.False(Unlocked("ACH_BEGINNER"));
            commit(5000);
            Assert.True(Unlocked("ACH_PATHFINDER"));
            Assert.False(Unlocked("ACH_CHEATER"));
            Assert.True(Unlocked("ACH_BEGINNER"));
            Assert.False(Unlocked("ACH_STAR"));
            commit(10000);
            Assert.True(Unlocked("ACH_CHEATER"));
            Assert.True(Unlocked("ACH_STAR"));
            Assert.False(Unlocked("ACH_EXPERT"));
        }
    }

    [Fact]
    public void RunEventsUnlockAchievementsAndCountStats_NResetsThem()
    {
        bool zenMode = SettingsManager.zenMode;
        using (new Online())
        {
            try
            {
                Online.Load();
                Scene.Run("select Settings", "press Submit", "select Gameplay", "press Submit", "select Zen Mode", "press Submit");
                Assert.True(Unlocked("ACH_MONK"));
                Scene.Run("press MenuBack", "select Back", "press Submit");
            }
            finally { SettingsManager.zenMode = zenMode; }

            Scene.Play();
            Scene.Player.transform.position = UnityEngine.Object.FindObjectOfType<Portal>().transform.position;
            Scene.Run("frames 2");
            Assert.True(Unlocked("ACH_CAKE"));
            Assert.Equal(1, Stat("STAT_EXPLORED_MAPS"));
            Scene.Crash();
            Assert.True(Unlocked("ACH_SPREAD"));
            Assert.Equal(1, Stat("STAT_CRASHES"));

            Scene.Run("press N");
            Assert.False(Unlocked("ACH_CAKE"));
            Assert.Equal(0, Stat("STAT_CRASHES"));
        }
    }

    [Fact]
    public void DisplaysFallBackToLocalValuesBelowAnOnlineScoreOfFive()
    {
        using (new Online())
        {
            Online.Load();
            GlobalGameManager.currentSaveGame.highscore = 3;
            GlobalGameManager.currentSaveGame.bestCombo = 2;
            SteamIntegration.Singleton.SubmitHighscore(4);
            Scene.Run("frames 3");
            Assert.Equal("NO ONLINE RANK", Shown<UIHighscoreRank>().text);
            Assert.Equal("3", Shown<UIHighscoreDisplay>().text);

            // Each display goes by its own board: an online highscore of 5 ranks, a combo of 0 does not.
            SteamIntegration.Singleton.SubmitHighscore(5);
            SteamIntegration.Singleton.SubmitCombo(0);
            Scene.Run("frames 3");
            Assert.Equal("RANK #1", Shown<UIHighscoreRank>().text);
            Assert.Equal("5", Shown<UIHighscoreDisplay>().text);
            Assert.Equal("NO ONLINE RANK", Shown<UIComboRank>().text);
            Assert.Equal("2", Shown<UIComboScoreDisplay>().text);
        }
    }

    [Fact]
    public void WithoutTheClientNothingReachesSteam_AndTheDisplaysShowLocalValues()
    {
        string printed = Printed(() =>
        {
            Scene.Load();
            GlobalGameManager.currentSaveGame.highscore = 700;
            Scene.Run("frames 1");
            Assert.Equal("NO ONLINE RANK", Shown<UIHighscoreRank>().text);
            Assert.Equal("NO ONLINE RANK", Shown<UIComboRank>().text);
            Assert.Equal("700", Shown<UIHighscoreDisplay>().text);
            Scene.Play();
            Scene.Game.SetCurrentComboScore(1000);
            Scene.Game.ComboComplete();
            Scene.Game.AddBonusToRunScore(500f);
            Scene.Crash();
            Assert.Equal(LocalGameManager.PlayerState.Dead, Scene.Game.playerState);
            Scene.Run("press N");
        });
        // No Steam call failed (an exception thrown in SteamIntegration would name it), and N reset nothing.
        Assert.DoesNotContain("Steam", printed);
        Assert.DoesNotContain("Reset Stats", printed);

        // Marked running afterwards, the client has received nothing of that run.
        using (new Online())
        {
            Online.Load();
            Assert.Equal(0, Highscore.m_nScore);
            Assert.Equal(0, Combo.m_nScore);
            Assert.False(Unlocked("ACH_COMBO"));
            Assert.Equal(0, Stat("STAT_CRASHES"));
        }
    }
}
