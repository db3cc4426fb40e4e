/*
 * Drives the flight scene through the host's Scene helper. Scene.Load builds a world, from a seed
 * when one is given, Scene.Play starts a flight, Scene.Wait advances seconds and Scene.Crash ends
 * the flight. Scene.Run takes typed commands in order, such as "axis Horizontal 1", "frames 60",
 * "press Submit", "select Yes" or "settings". Assertions read the game manager's state and scores,
 * the open overlay as its name and quoted title or "none", the static world and save game, and
 * Scene.SavedGame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The flight scene of the host, driven by the typed commands.</summary>
public class FlightTests
{
    [Fact]
    public void GameStartBuildsTheSameWorldFromTheSameSeed()
    {
        Scene.Load(new World(42));
        Assert.Equal(LocalGameManager.PlayerState.Menu, Scene.Game.playerState);
        Assert.Equal("Main Menu \"MAIN MENU\"", Scene.Overlay);
        Vector3[] first = Scene.ObstaclePositions();
        Assert.NotEmpty(first);
        Assert.NotNull(Object.FindObjectOfType<Portal>());
        Assert.Equal(4, ColorGenerator.currentColorScheme.Count);

        Scene.Load(new World(42));
        // The same seed must lay out the same obstacles, and another seed must lay out different
        // ones.
        Assert.Equal(first, Scene.ObstaclePositions());
        Scene.Load(new World(43));
        Assert.NotEqual(first, Scene.ObstaclePositions());

        // Colorizing keeps the source texture's size.
        RenderTexture colorized = ColorGenerator.ColorizeTexture(new Texture2D(64, 32), false);
        Assert.Equal((64, 32), (colorized.width, colorized.height));
    }

    [Fact]
    public void PlaySpawnsThePlayerAndTheCameraFollows()
    {
        Scene.Load();
        Scene.Play();
        Assert.Equal(LocalGameManager.PlayerState.Flying, Scene.Game.playerState);
        Assert.Equal(0, Scene.Game.ScoreThisRun);
        // The player must start within 2 units of the spawn point, and two seconds later the main
        // camera must be within 15 units of the player.
        Assert.True((Scene.Player.transform.position - Scene.Game.playerSpawnPosition.position).magnitude < 2f);
        Scene.Wait(2f);
        Assert.True((Camera.main.transform.position - Scene.Player.transform.position).magnitude < 15f);
    }

    [Fact]
    public void TheAxesSteerThePlayer()
    {
        Scene.Load();
        Scene.Play();
        Vector3 start = Scene.Player.transform.position;
        // Horizontal held at 1 for 60 frames, then released, must carry the player over 1 unit
        // along both x and z and leave it still moving.
        Scene.Run("axis Horizontal 1", "frames 60", "axis Horizontal 0");
        Assert.True(Scene.Player.transform.position.x > start.x + 1f);
        Assert.True(Scene.Player.transform.position.z > start.z + 1f);
        Assert.True(Scene.Player.GetComponent<Rigidbody>().velocity.magnitude > 1f);

        // The wind grows louder in a dive.
        float Wind() { return float.Parse(Scene.Run("settings").Split(" wind ")[1].Split(' ')[0]); }
        float level = Wind();
        Scene.Run("axis Vertical 1", "frames 60");
        // Holding Vertical at 1 for 60 frames must raise the wind level by more than 3.
        Assert.True(Wind() > level + 3f);
    }

    [Fact]
    public void FlyingBesideAWallBuildsACombo_ThatIsCommittedLater()
    {
        // A fixed world: with none, the save picks one of its seeds by the random state earlier tests left.
        Scene.Load(new World(1111));
        Scene.Play();
        GameObject wall = Scene.Block(Scene.Player.transform.position + new Vector3(3f, 0f, 50f), new Vector3(1f, 60f, 120f));
        // After two and a half seconds beside the wall, a combo is building and the multiplier is
        // at 2 or more, yet nothing is committed.
        Scene.Wait(2.5f);
        Assert.True(Scene.Game.ScoreThisCombo > 0);
        Assert.True(ScoreManager.Singleton.currentMultiplayer >= 2f);
        Assert.Equal(0, Scene.Game.ScoreThisRun);
        Object.Destroy(wall);
        // Three quiet seconds after the wall is destroyed commit the combo and clear it.
        Scene.Wait(3f);
        Assert.True(Scene.Game.ScoreThisRun > 0);
        Assert.Equal(0, Scene.Game.ScoreThisCombo);

        // In zen mode a praise pays its bonus once while it shows, however long its condition holds.
        Scene.Game.ZenModus = true;
        int run = Scene.Game.ScoreThisRun;
        UIManager.Singleton.CallAPraisText("AWESOME", 0f, 250f, null, true, false, true);
        Scene.Run("frames 1");
        // The same praise in the next frame, while the first still shows, must not pay again, so
        // the run score rises by 250 only once.
        UIManager.Singleton.CallAPraisText("AWESOME", 0f, 250f, null, true, false, true);
        Assert.Equal(run + 250, Scene.Game.ScoreThisRun);
    }

    [Fact]
    public void TheFirstCrashOpensTheTutorial_ALaterOneTheRunEndOverlay()
    {
        Scene.Load();
        Scene.Play();
        Scene.Crash();
        Assert.Equal(LocalGameManager.PlayerState.Dead, Scene.Game.playerState);
        Assert.StartsWith("First Crash", Scene.Overlay);
        Assert.Equal(1, Scene.SavedGame().stats.runCount);

        // Two tutorial pages, each passed with Submit after 70 frames so that the input-ignoring
        // opening second is over; then two frames bring the flight back.
        Scene.Run("frames 70", "press Submit", "frames 70", "press Submit", "frames 2");
        Assert.Equal(LocalGameManager.PlayerState.Flying, Scene.Game.playerState);
        Scene.Game.AddBonusToRunScore(750f);
        // A later crash shows the crashed overlay, keeps the 750 bonus as the highscore and counts
        // a second run.
        Scene.Crash();
        Assert.Equal("Flight Overlay \"CRASHED\"", Scene.Overlay);
        Assert.Equal(750, Scene.SavedGame().highscore);
        Assert.Equal(2, Scene.SavedGame().stats.runCount);
    }

    [Fact]
    public void APortalMakesANewWorldAndGivesItsBonus()
    {
        Scene.Load();
        Scene.Play();
        int seed = WorldManager.currentWorld.seed;
        // Two frames after the player is set on the portal, the world seed is new and the run
        // score is exactly the portal bonus. One portal is counted and the player is back at
        // spawn.
        Scene.Player.transform.position = Object.FindObjectOfType<Portal>().transform.position;
        Scene.Run("frames 2");
        Assert.NotEqual(seed, WorldManager.currentWorld.seed);
        Assert.Equal(ScoreManager.Singleton.praiseSettings.praisesBonus.portal, Scene.Game.ScoreThisRun);
        Assert.Equal(1, GlobalGameManager.currentSaveGame.stats.portalCount);
        Assert.True((Scene.Player.transform.position - Scene.Game.playerSpawnPosition.position).magnitude < 2f);
    }

    [Fact]
    public void TheLevelBottomAndTheRimMakeANewWorld()
    {
        Scene.Load();
        Scene.Play();
        int seed = WorldManager.currentWorld.seed;
        // A height of 0.5 near the origin must hand over to a new world without leaving the
        // flight.
        Scene.Player.transform.position = new Vector3(0f, 0.5f, 0f);
        Scene.Run("frames 2");
        Assert.NotEqual(seed, WorldManager.currentWorld.seed);
        Assert.Equal(LocalGameManager.PlayerState.Flying, Scene.Game.playerState);
        Assert.True((Scene.Player.transform.position - Scene.Game.playerSpawnPosition.position).magnitude < 2f);

        seed = WorldManager.currentWorld.seed;
        // x 500 at height 60 lies past the rim.
        Scene.Player.transform.position = new Vector3(500f, 60f, 0f);
        Scene.Run("frames 2");
        Assert.NotEqual(seed, WorldManager.currentWorld.seed);

        // A fall past the plane between two frames hands over too.
        seed = WorldManager.currentWorld.seed;
        Scene.Player.transform.position = new Vector3(0f, -10f, 0f);
        Scene.Run("frames 2");
        Assert.NotEqual(seed, WorldManager.currentWorld.seed);
    }

    [Fact]
    public void LoadMenuPausesAndMenuBackResumes()
    {
        Scene.Load();
        Scene.Play();
        // LoadMenu sets the time scale to 0 and opens the paused overlay, and a second of waiting
        // must leave the player exactly where it was.
        Scene.Run("press LoadMenu", "frames 1");
        Assert.Equal(LocalGameManager.PlayerState.Paused, Scene.Game.playerState);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Flight Overlay \"PAUSED\"", Scene.Overlay);
        Vector3 paused = Scene.Player.transform.position;
        Scene.Wait(1f);
        Assert.Equal(paused, Scene.Player.transform.position);
        Scene.Run("press MenuBack", "frames 1");
        Assert.Equal(LocalGameManager.PlayerState.Flying, Scene.Game.playerState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("none", Scene.Overlay);
    }

    [Fact]
    public void QuickResetCollectsTheRunAndStartsANewOne()
    {
        Scene.Load();
        Scene.Play();
        Scene.Game.AddBonusToRunScore(300f);
        // The reset ends the run with 300 points. The run score returns to 0, the highscore and
        // progression points take 300, and the flight goes on.
        Scene.Run("press ResetPlayer", "frames 1");
        Assert.Equal(LocalGameManager.PlayerState.Flying, Scene.Game.playerState);
        Assert.Equal(0, Scene.Game.ScoreThisRun);
        Assert.Equal(300, Scene.SavedGame().highscore);
        Assert.Equal(300, GlobalGameManager.currentSaveGame.progress.points);
    }

    [Fact]
    public void TheRunEndOverlayAnimatesProgress_ContinuesAndQuitsAfterConfirming()
    {
        Scene.Load();
        // One earlier death is set before the flight, so the crash below is not the save's first.
        GlobalGameManager.currentSaveGame.stats.deathCount = 1;
        Scene.Play();
        Scene.Game.AddBonusToRunScore(500f);
        Scene.Crash();
        OverlayProgressUpdater progress = Scene.Game.progressUpdater;
        float shown = progress.progressSlider.value;
        Scene.Wait(4f);
        Assert.True(progress.progressSlider.value > shown);
        // 500 points against the first 1000-point milestone settle the slider at 0.5.
        Assert.Equal(0.5f, progress.progressSlider.value, 3);

        Scene.Run("select Continue", "press Submit", "frames 1");
        Assert.Equal(LocalGameManager.PlayerState.Flying, Scene.Game.playerState);
        Scene.Crash();
        // Quit first asks for confirmation: the selection moves to No, and the application keeps
        // running until Yes is submitted.
        Scene.Run("select Quit", "press Submit", "frames 1");
        Assert.False(Application.isQuitting);
        Assert.Equal("No", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
        Scene.Run("select Yes", "press Submit");
        Assert.True(Application.isQuitting);
        Assert.Equal(2, Scene.SavedGame().stats.runCount);
    }

    [Fact]
    public void CompletingARunAppliesTheReward_TheFirstTimeWithThePortalTutorial()
    {
        Scene.Load();
        Scene.Play();
        Scene.Game.AddBonusToRunScore(1000f);
        Scene.Game.OnRunComplete();
        // With the multiplier 1.5 and the bonus 1000 the rule tests assume for this scene, the
        // reward for 1000 is 2500.
        Assert.Equal(ScoreManager.Singleton.OnRunCompleteReward(1000), Scene.Game.ScoreThisRun);
        Assert.StartsWith("Portals", Scene.Overlay);

        // After the one-page tutorial the flight resumes, and a second completion shows the
        // run-complete overlay within a second.
        Scene.Run("frames 70", "press Submit", "frames 2");
        Assert.Equal(LocalGameManager.PlayerState.Flying, Scene.Game.playerState);
        Scene.Game.OnRunComplete();
        Scene.Wait(1f);
        Assert.Equal("Flight Overlay \"RUN COMPLETE\"", Scene.Overlay);
    }

    [Fact]
    public void TutorialsIgnoreInputForTheFirstSecond()
    {
        Scene.Load();
        Scene.Play();
        Scene.Crash();
        // A Submit in the first frame of a page is ignored, while the same press after 60 more
        // frames turns the page: First Crash, then How To, then closed and flying.
        Scene.Run("press Submit", "frames 1");
        Assert.StartsWith("First Crash", Scene.Overlay);
        Scene.Run("frames 60", "press Submit", "frames 1");
        Assert.StartsWith("How To", Scene.Overlay);
        Scene.Run("press Submit", "frames 1");
        Assert.StartsWith("How To", Scene.Overlay);
        Scene.Run("frames 60", "press Submit", "frames 1");
        Assert.Equal("none", Scene.Overlay);
        Assert.Equal(LocalGameManager.PlayerState.Flying, Scene.Game.playerState);
    }
}
