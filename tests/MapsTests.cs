/*
 * Drives the flight scene through the Scene helper's typed commands to check the maps gallery and
 * its save slots, the binary save file, level progression and the highscore texts, and then the
 * finer rules of those parts. Each test starts with Scene.Load, which gives a fresh save folder
 * and a new save game, so slot lists begin from one empty slot. Results are read from three
 * places: the text state that Program.State reports, the save file deserialized from disk, or
 * fields of the live objects. Swipe, Slots and ModelColor all act on the one HorizontalScrollMenu
 * in the scene, so they only make sense while a slot screen is open. OpenMaps works from the
 * flight overlay, so a test must call Scene.Play before it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Maps gallery, save slots, save file, progression and highscore displays; then their rules.</summary>
public class MapsTests
{
    /// <summary>
    /// Looked up again on each access, because each opening of a slot screen can bring a different
    /// menu object.
    /// </summary>
    static HorizontalScrollMenu Scroller { get { return UnityEngine.Object.FindObjectOfType<HorizontalScrollMenu>(); } }

    /// <summary>What the shown slot screen offers: its slots (the focused one in brackets) and its texts.</summary>
    static string Slots { get { return Program.State().Split(" | slots ")[1]; } }

    /// <summary>Pauses the run and opens MAPS in the flight overlay.</summary>
    static void OpenMaps() { Scene.Run("press LoadMenu", "frames 2", "select Maps", "press Submit", "frames 2"); }

    /// <summary>One swipe on the menu axis; the scroller's cooldown runs on real time, so it is waited out.</summary>
    static void Swipe(int direction)
    {
        // Holding the axis for exactly one frame and then setting it back to 0 gives a single
        // input pulse, so one call moves the focus by at most one slot.
        Scene.Run("axis MenuHorizontalWASD " + direction, "frames 1", "axis MenuHorizontalWASD 0");
        // Frames alone would not pass the real-time cooldown, so the thread sleeps before the next
        // input can count.
        Thread.Sleep(250);
        Scene.Run("frames 2");
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter while the commands run and returns what they wrote, so
    /// a test can check whether a key press printed anything at all.
    /// </summary>
    static string Printed(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        // The finally block puts the original writer back even when a command throws, so later
        // tests still print to the real console.
        try { Scene.Run(commands); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    /// <summary>
    /// Reads the "_Color" of a slot's model material: a map slot shows its world's first scheme
    /// colour and an empty slot shows grey.
    /// </summary>
    static Color ModelColor(int slot) { return Scroller.content[slot].modelRenderer.material.GetColor("_Color"); }

    static void LoadSaveFromFile()
    {
        // Calls GlobalGameManager's non-public static Load by reflection, with no arguments, to
        // load the save as a restart would; the tests then read the result from currentSaveGame.
        typeof(GlobalGameManager).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    [Fact]
    public void TheMapsGallerySavesCreatesLoadsAndDeletesMaps()
    {
        // The seed-42 obstacle layout is recorded here so that loading the saved map later can be
        // compared with it position by position.
        Scene.Load(new World(42));
        Vector3[] layout = Scene.ObstaclePositions();
        Scene.Play();
        OpenMaps();
        // A new save has one empty slot; brackets mark the focused slot.
        Assert.Equal("[empty] | SAVE CURRENT MAP / CREATE MAP / BACK", Slots);
        // Button 1 on the empty slot is SAVE CURRENT MAP, which adds a map slot after the empty
        // one instead of filling it.
        Scene.Run("select Button 1", "press Submit");
        Swipe(1);
        // On a map slot the buttons become LOAD MAP / BACK / DELETE, and the last text shows the
        // map's seed, here 42.
        Assert.Equal("empty [map] | LOAD MAP / BACK / DELETE / 42", Slots);
        Assert.Equal(WorldManager.currentWorld.ColorScheme[0], ModelColor(1));
        Assert.Equal(Color.grey, ModelColor(0));
        // R on a map slot prints an "Open URL" line; the same key on the empty slot prints
        // nothing.
        Assert.Contains("Open URL", Printed("press R"));

        Swipe(-1);
        // Button 2 on the empty slot is CREATE MAP, which waits for typed text.
        Scene.Run("select Button 2", "press Submit");
        Assert.Equal("", Printed("press R"));
        Scene.Run("type hello", "press InputFieldSubmit", "frames 2");
        // The typed text becomes the seed through StringToSeed, and the new world is stored at
        // index 2 behind the empty slot and the seed-42 map.
        Assert.Equal(StringToSeed.returnSeed("hello"), WorldManager.currentWorld.seed);
        Assert.Equal("Main Menu \"MAIN MENU\"", Scene.Overlay);
        Assert.Equal("hello", Scene.SavedGame().savedWorlds[2].alphanumericSeed);

        Scene.Play();
        OpenMaps();
        Swipe(1);
        // LOAD MAP brings back seed 42 with exactly the obstacle layout recorded at the start,
        // then returns to the main menu.
        Scene.Run("select Button 1", "press Submit", "frames 2");
        Assert.Equal(42, WorldManager.currentWorld.seed);
        Assert.Equal(layout, Scene.ObstaclePositions());
        Assert.Equal("Main Menu \"MAIN MENU\"", Scene.Overlay);

        Scene.Play();
        OpenMaps();
        Swipe(1);
        // Button 3 is DELETE: the seed-42 map is removed, focus falls back to the empty slot, and
        // the file keeps null then "hello".
        Scene.Run("select Button 3", "press Submit");
        Assert.Equal("[empty] map | SAVE CURRENT MAP / CREATE MAP / BACK", Slots);
        Assert.Equal(new[] { null, "hello" }, Scene.SavedGame().savedWorlds.Select(w => w?.alphanumericSeed));
    }

    [Fact]
    public void CollectAndOverrideStoreTheCurrentWorldIntoASlot()
    {
        Scene.Load(new World(7));
        // Opened from the main menu rather than from a paused run, the gallery offers COLLECT and
        // OVERRIDE instead of save and create.
        Scene.Run("select Gallery", "press Submit", "frames 2");
        Assert.Equal("[empty] | COLLECT / BACK", Slots);
        // COLLECT fills the focused empty slot itself, so slot 0 becomes a map and the file
        // already holds seed 7.
        Scene.Run("select Button 1", "press Submit");
        Assert.Equal("[map] | OVERRIDE / BACK", Slots);
        Assert.Equal(7, Scene.SavedGame().savedWorlds[0].seed);

        // OVERRIDE writes whatever currentWorld is at that moment, so replacing it with seed 8
        // replaces slot 0 without adding a slot.
        WorldManager.currentWorld = new World(8);
        Scene.Run("select Button 1", "press Submit");
        Assert.Equal(8, Scene.SavedGame().savedWorlds[0].seed);
        Scene.Run("select Button 2", "press Submit");
        Assert.Equal("Play", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void TheSaveFileBringsBackMapsScoresAndProgressAfterARestart()
    {
        Scene.Load(new World(5));
        Scene.Play();
        // A completed combo of 400 and a bonus of 1000 give a run score of 1400 and a best combo
        // of 400.
        Scene.Game.SetCurrentComboScore(400f);
        Scene.Game.ComboComplete();
        Scene.Game.AddBonusToRunScore(1000f);
        // Resetting the player ends the run, which is when the score reaches the save.
        Scene.Run("press ResetPlayer", "frames 2");
        OpenMaps();
        Scene.Run("select Button 1", "press Submit", "quit");
        Assert.True(Application.isQuitting);

        // FlightScene.Load is used instead of Scene.Load so the save folder and its file survive
        // the simulated restart.
        FlightScene.Load();
        LoadSaveFromFile();
        Program.Frames(2);
        SaveGame save = GlobalGameManager.currentSaveGame;
        Assert.Equal(new int?[] { null, 5 }, save.savedWorlds.Select(w => w?.seed));
        // 1400 points give level 2 with 400 points toward it, which matches the run below where
        // 1300 points leave 300 points.
        Assert.Equal((1400, 400, 2, 400), (save.highscore, save.bestCombo, save.progress.level, save.progress.points));
    }

    [Fact]
    public void RunsMoveTheMilestoneSliderAndTheLevelNumber()
    {
        Scene.Load(new World(3));
        Text level = GameObject.Find("Level").GetComponent<Text>();
        Slider milestone = GameObject.Find("Milestone").GetComponent<Slider>();
        Assert.Equal(("1", 0f), (level.text, milestone.value));
        Scene.Play();
        // 1300 points: 1000 of them complete level 1, leaving 300 toward level 2, which the slider
        // shows as 300 / 1500 = 0.2.
        Scene.Game.AddBonusToRunScore(1300f);
        Scene.Run("press ResetPlayer", "frames 2");
        // Back to the main menu by loading a saved map.
        OpenMaps();
        Scene.Run("select Button 1", "press Submit");
        Swipe(1);
        Scene.Run("select Button 1", "press Submit", "frames 2");
        Assert.Equal(("2", 300f / 1500f), (level.text, milestone.value));
    }

    [Fact]
    public void OfflineTheMenuShowsTheLocalHighscoreAndComboWithoutRank_TheRunEndTheRunScore()
    {
        Scene.Load();
        GlobalGameManager.currentSaveGame.highscore = 1234;
        GlobalGameManager.currentSaveGame.bestCombo = 567;
        Scene.Run("frames 1");
        string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
        Assert.Equal(new[] { "1234", "567", "NO ONLINE RANK", "NO ONLINE RANK" },
            new[] { Shown("Highscore"), Shown("Best Combo"), Shown("Highscore Rank"), Shown("Best Combo Rank") });

        // The death count is set to 1 before the run so the crash below ends the run with the
        // run-end score screen shown.
        GlobalGameManager.currentSaveGame.stats.deathCount = 1;
        Scene.Play();
        Scene.Game.AddBonusToRunScore(321f);
        // Crash waits 1.5 s so the run-end screen has had time to appear before its text is read.
        Scene.Crash();
        Assert.Equal("321", Shown("Run End Score"));
    }

    // ---- rules ----

    [Fact]
    public void SlotTypesFollowTheSavedWorlds_AfterADeleteAndAfterSavingIntoASlot()
    {
        Scene.Load(new World(1));
        // A new save holds one null slot, so the list becomes null, 11, 12 and shows three slots.
        GlobalGameManager.currentSaveGame.savedWorlds.AddRange(new[] { new World(11), new World(12) });
        Scene.Play();
        OpenMaps();
        Swipe(1);
        // Deleting 11 keeps the leading empty slot and the later map 12, shown as "[empty] map".
        Scene.Run("select Button 3", "press Submit");
        Assert.Equal("[empty] map | SAVE CURRENT MAP / CREATE MAP / BACK", Slots);
        Swipe(1);
        Assert.EndsWith("/ 12", Slots);

        // The last map deleted leaves an empty slot, as in a new save.
        Scene.Load(new World(1));
        // This list has no empty slot: deleting its only map must bring the null slot back.
        GlobalGameManager.currentSaveGame.savedWorlds = new System.Collections.Generic.List<World> { new World(11) };
        Scene.Play();
        OpenMaps();
        Scene.Run("select Button 3", "press Submit");
        Assert.Equal("[empty] | SAVE CURRENT MAP / CREATE MAP / BACK", Slots);
        Assert.Equal(new World[] { null }, Scene.SavedGame().savedWorlds);

        Scene.Load(new World(2));
        // From the main menu the list null, 21 gives an empty slot and one map slot with COLLECT /
        // OVERRIDE.
        GlobalGameManager.currentSaveGame.savedWorlds.Add(new World(21));
        Scene.Run("select Gallery", "press Submit", "frames 2");
        Swipe(1);
        // OVERRIDE on slot 1 replaces 21 with seed 2, and the slot model takes the current world's
        // colour.
        Scene.Run("select Button 1", "press Submit");
        Assert.Equal("empty [map] | OVERRIDE / BACK", Slots);
        Assert.Equal(WorldManager.currentWorld.ColorScheme[0], ModelColor(1));
        Swipe(-1);
        // COLLECT then fills the empty slot as well, so no empty slot is left and both slots hold
        // seed 2.
        Scene.Run("select Button 1", "press Submit");
        Assert.Equal("[map] map | OVERRIDE / BACK", Slots);
        Assert.Equal(new[] { 2, 2 }, Scene.SavedGame().savedWorlds.Select(w => w.seed));
    }

    [Fact]
    public void FocusStopsAtBothEnds()
    {
        Scene.Load(new World(1));
        GlobalGameManager.currentSaveGame.savedWorlds.Add(new World(11));
        Scene.Play();
        OpenMaps();
        // A swipe left from the first slot leaves the focus at 0.
        Swipe(-1);
        Assert.Equal(0, Scroller.focus);
        Swipe(1);
        // With two slots the second swipe right has nowhere to go and the focus stays at 1.
        Swipe(1);
        Assert.Equal(1, Scroller.focus);
        Assert.Equal("empty [map] | LOAD MAP / BACK / DELETE / 11", Slots);
    }

    [Fact]
    public void TheSnapPositionCentresTheFocusedSlot_ForOddAndEvenCounts()
    {
        // Opening the maps screen snaps to the first slot at once: three slots, 300 apart.
        Scene.Load(new World(1));
        GlobalGameManager.currentSaveGame.savedWorlds.AddRange(new[] { new World(11), new World(12) });
        Scene.Play();
        OpenMaps();
        // Three slots 300 apart put the first slot 300 to the right of the centre position.
        Assert.Equal(new Vector2(300f, 0f), Scroller.contentParent.anchoredPosition);

        // CalculateSnapPosition(index, count, spacing) is private and is called by reflection; its
        // x is ((count − 1) / 2 − index) × spacing.
        MethodInfo snap = typeof(HorizontalScrollMenu).GetMethod("CalculateSnapPosition", BindingFlags.NonPublic | BindingFlags.Instance);
        float X(int index, int count) { return ((Vector2)snap.Invoke(Scroller, new object[] { index, count, 100f })).x; }
        // Five slots at spacing 100: index 0 gives (2 − 0) × 100 = 200, index 2 gives 0, and index
        // 4 gives −200.
        Assert.Equal(new[] { 200f, 0f, -200f }, new[] { X(0, 5), X(2, 5), X(4, 5) });
        // Four slots put the centre between two slots: index 0 gives 1.5 × 100 = 150, and index 3
        // gives −150.
        Assert.Equal(new[] { 150f, 50f, -50f, -150f }, new[] { X(0, 4), X(1, 4), X(2, 4), X(3, 4) });
        Assert.Equal(0f, X(0, 1));
    }

    [Fact]
    public void AWorldsColoursAndFogComeBackFromTheSaveFile()
    {
        Scene.Load(new World(9));
        World world = WorldManager.currentWorld;
        GlobalGameManager.SaveCurrentWorld();
        // Index 1, because a new save already holds the empty slot at index 0.
        World saved = Scene.SavedGame().savedWorlds[1];
        Assert.Equal(4, saved.ColorScheme.Count);
        Assert.Equal(world.ColorScheme, saved.ColorScheme);
        ColorGenerator.FogSettings fog = world.FogSettings, savedFog = saved.FogSettings;
        Assert.Equal((fog.fogColor, fog.fogIntensity, fog.fogOpacity, fog.fogDistance),
            (savedFog.fogColor, savedFog.fogIntensity, savedFog.fogOpacity, savedFog.fogDistance));
        // Rules out an all-zero fog, which would match even if nothing had been written to the
        // file.
        Assert.NotEqual(0f, fog.fogDistance + fog.fogIntensity + fog.fogOpacity);
    }

    [Fact]
    public void AnUnreadableSaveFileIsReplacedByAFreshSave()
    {
        Scene.Load(new World(1));
        // A highscore of 999 is set first, so a reset to 0 shows that the save was replaced and
        // not kept.
        GlobalGameManager.currentSaveGame.highscore = 999;
        File.WriteAllText(Path.Combine(Scene.SaveDir, "saveGame.gd"), "not a save game");
        LoadSaveFromFile();
        Assert.Equal(0, GlobalGameManager.currentSaveGame.highscore);
        Assert.Equal(new World[] { null }, Scene.SavedGame().savedWorlds);
        // The unreadable text is kept in a .bak copy, and the main file now holds the fresh save.
        Assert.Equal("not a save game", File.ReadAllText(Path.Combine(Scene.SaveDir, "saveGame.gd.bak")));
    }

    [Fact]
    public void EachFixedSeedIsHandedOutOnce()
    {
        Scene.Load(new World(1));
        // Scene.Load seeded Random with 0, so the order in which the fixed seeds are handed out is
        // the same in every run.
        int[] seeds = Enumerable.Range(0, 4).Select(i => WorldManager.NewWorld().seed).ToArray();
        // The first three new worlds use each fixed seed exactly once, in any order; the fourth
        // world gets some other seed.
        Assert.Equal(new[] { 1111, 2222, 3333 }, seeds.Take(3).OrderBy(s => s));
        Assert.DoesNotContain(seeds[3], new[] { 1111, 2222, 3333 });
        // Once all fixed seeds are used, GetFixedSeed returns 0.
        Assert.Equal(0, GlobalGameManager.currentSaveGame.GetFixedSeed());
    }
}
