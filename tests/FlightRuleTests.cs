/*
 * Checks the scoring rules and the per-frame guards. Every test first calls Scene.Load, and most
 * then start a flight with Scene.Play and advance it with Scene.Wait or Scene.Run. They assert on
 * the scene's game manager, ScoreManager.Singleton, a fresh progress object or the static save
 * game.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that flight rests on: combo, multiplier, progression, reward and guards.</summary>
public class FlightRuleTests
{
    [Fact]
    public void AComboCommitsOnlyAfterTheQuietSeconds_AndOnlyWhileFlying()
    {
        // A fixed world: with none, the save picks one of its seeds by the random state earlier tests left.
        Scene.Load(new World(1111));
        Scene.Play();
        GameObject wall = Scene.Block(Scene.Player.transform.position + new Vector3(3f, 0f, 50f), new Vector3(1f, 60f, 120f));
        Scene.Wait(1f);
        Object.Destroy(wall);
        Scene.Run("frames 2");
        int combo = Scene.Game.ScoreThisCombo;
        // The combo is still uncommitted 1.5 s after the wall is gone but is in the run score 2.5
        // s after, which bounds the quiet time it waits for.
        Scene.Wait(1.5f);
        Assert.Equal(0, Scene.Game.ScoreThisRun);
        Scene.Wait(1f);
        Assert.Equal(combo, Scene.Game.ScoreThisRun);

        // An empty combo commits nothing; outside a flight the combo is not taken.
        Scene.Game.ComboComplete();
        Assert.Equal(combo, Scene.Game.ScoreThisRun);
        Scene.Game.playerState = LocalGameManager.PlayerState.Paused;
        // While paused, the 500 must be dropped, so the combo still reads 0.
        Scene.Game.SetCurrentComboScore(500f);
        Assert.Equal(0, Scene.Game.ScoreThisCombo);
        Scene.Game.playerState = LocalGameManager.PlayerState.Flying;
        // 499.6 must add 500, not 499, so the combo is not truncated when it is committed.
        Scene.Game.SetCurrentComboScore(499.6f);
        Scene.Game.ComboComplete();
        Assert.Equal(combo + 500, Scene.Game.ScoreThisRun);
    }

    [Fact]
    public void TheTimeMultiplierStepsUpWhileTheComboLasts()
    {
        Scene.Load();
        Scene.Play();
        Scene.Block(Scene.Player.transform.position + new Vector3(3f, 0f, 60f), new Vector3(1f, 120f, 140f));
        Scene.Wait(1f);
        // Sampled at 1, 3, 5 and 7 s beside the block, the multiplier reads 1, 2, 3 and 4: one
        // step per two seconds.
        Assert.Equal(1f, ScoreManager.Singleton.currentMultiplayer);
        Scene.Wait(2f);
        Assert.Equal(2f, ScoreManager.Singleton.currentMultiplayer);
        Scene.Wait(2f);
        Assert.Equal(3f, ScoreManager.Singleton.currentMultiplayer);
        Scene.Wait(2f);
        Assert.Equal(4f, ScoreManager.Singleton.currentMultiplayer);
    }

    [Fact]
    public void ProgressionLevelsUpAndCarriesTheRestOver()
    {
        Scene.Load();
        ProgressionManager.Progress progress = new ProgressionManager.Progress();
        progress.UpdateProgression(999);
        Assert.Equal(1, progress.level);
        // 1000 to level 2, then 1500 to level 3; the rest is carried over.
        progress.UpdateProgression(2600);
        Assert.Equal(3, progress.level);
        Assert.Equal(999 + 2600 - 1000 - 1500, progress.points);
        // 1099 is 999 + 2600, less 1000 and 1500; the level-3 milestone takes 2000, so progress
        // reads 1099/2000, about 0.55.
        Assert.Equal(1099f / 2000f, progress.MilestoneProgress);
    }

    [Fact]
    public void TheRunCompleteRewardMultipliesAddsAndTruncates()
    {
        Scene.Load();
        // Multiplier 1.5 and bonus 1000 in the scene.
        Assert.Equal(2500, ScoreManager.Singleton.OnRunCompleteReward(1000));
        // 1000 × 1.5 + 1000 = 2500, and 333 × 1.5 + 1000 = 1499.5, which is cut to 1499.
        Assert.Equal(1499, ScoreManager.Singleton.OnRunCompleteReward(333));
    }

    [Fact]
    public void QuickResetAndEndplaneGuardTheirOwnFrame()
    {
        Scene.Load();
        Scene.Play();
        Scene.Game.quickResetFlag = true;
        // With the quick reset flag up, the death call must neither end the flight nor count a
        // death.
        Scene.Game.OnPlayerDeath();
        Assert.Equal(LocalGameManager.PlayerState.Flying, Scene.Game.playerState);
        Assert.Equal(0, GlobalGameManager.currentSaveGame.stats.deathCount);

        Scene.Run("frames 1");
        int worlds = GlobalGameManager.currentSaveGame.stats.worldsGenerated;
        // Two entries in one frame add one generated world, and an entry in the next frame adds
        // another.
        Scene.Game.OnEndPlaneEnter();
        Scene.Game.OnEndPlaneEnter();
        Assert.Equal(worlds + 1, GlobalGameManager.currentSaveGame.stats.worldsGenerated);
        Scene.Run("frames 1");
        Scene.Game.OnEndPlaneEnter();
        Assert.Equal(worlds + 2, GlobalGameManager.currentSaveGame.stats.worldsGenerated);
    }
}
