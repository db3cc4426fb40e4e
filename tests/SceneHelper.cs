using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>Loads the host's flight scene with a fresh save in a temporary folder and drives it with typed commands.</summary>
static class Scene
{
    public static string SaveDir;
    public static LocalGameManager Game { get { return LocalGameManager.Singleton; } }
    public static GameObject Player { get { return Game.player; } }

    public static void Load(World world = null)
    {
        SaveDir = Directory.CreateTempSubdirectory("flight").FullName;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveDir);
        WorldManager.currentWorld = world;
        // The first worlds take fixed seeds drawn by Random: the same for every test, whatever ran before.
        UnityEngine.Random.InitState(0);
        FlightScene.Load();
        GlobalGameManager.currentSaveGame = new SaveGame();
        Program.Frames(2);
    }

    public static string Run(params string[] commands)
    {
        string printed = null;
        foreach (string command in commands) printed = Program.Execute(command) ?? printed;
        return printed;
    }

    public static void Play() { Run("select Play", "press Submit", "frames 2"); }

    /// <summary>Seconds of frames.</summary>
    public static void Wait(float seconds) { Program.Frames(Mathf.RoundToInt(seconds * 60f)); }

    public static Vector3[] ObstaclePositions() { return LevelGenerator.Singleton.obstacles.Where(o => o).Select(o => o.transform.position).ToArray(); }

    /// <summary>A solid block in the scene, e.g. a wall beside or ahead of the player.</summary>
    public static GameObject Block(Vector3 position, Vector3 size)
    {
        GameObject block = new GameObject("Test Block");
        block.AddComponent<BoxCollider>();
        block.AddComponent<MeshRenderer>();
        block.transform.position = position;
        block.transform.localScale = size;
        return block;
    }

    /// <summary>Flies the player into a block ahead of it, and waits past the run end's half second.</summary>
    public static void Crash()
    {
        Block(Player.transform.position + Player.transform.forward * 3f, new Vector3(20f, 20f, 2f));
        Wait(1.5f);
    }

    public static SaveGame SavedGame()
    {
        using (FileStream file = File.OpenRead(Path.Combine(SaveDir, "saveGame.gd")))
            return (SaveGame)new BinaryFormatter().Deserialize(file);
    }

    public static string Overlay { get { return Program.State().Split("| overlay ")[1].Split(" | selected")[0]; } }
}
