/*
 * Holds the one SaveGame for the session, which is read from a binary file under the persistent
 * data path the first time the class is used and is rewritten whole on every save. Loading goes
 * through a binder that admits only save-game types. If reading fails, the file is copied to a
 * .bak and replaced by a fresh, empty save. A world is saved either by appending
 * WorldManager.currentWorld or by overwriting an existing slot, and LoadFlight builds a new world
 * before loading the scene that InFlight checks for.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public static class GlobalGameManager
{
    const string SAVE_PATH = "/saveGame.gd";
    const int FLIGHT_SCENE = 0;

    public static SaveGame currentSaveGame;

    static GlobalGameManager()
    {
        Load();
    }

    public static void LoadFlight()
    {
        // A fresh world is made before the scene loads, so the flight scene finds it ready.
        WorldManager.currentWorld = WorldManager.NewWorld();
        SceneManager.LoadScene(FLIGHT_SCENE);
    }

    public static bool InFlight()
    {
        if (SceneManager.GetActiveScene().buildIndex == FLIGHT_SCENE)
        {
            return true;
        }
        return false;
    }

    public static void Quit()
    {
        Save();

        Application.Quit();
    }

    public static bool SaveCurrentWorldToSlot(int slot)
    {
        // Only an existing index is overwritten: with 3 saved worlds, slot 2 is replaced, but slot
        // 3 returns false and nothing is written.
        if (currentSaveGame.savedWorlds.Count > slot)
        {
            currentSaveGame.savedWorlds[slot] = WorldManager.currentWorld;
            Save();
            return true;
        }
        return false;
    }

    public static void SaveCurrentWorld()
    {
        currentSaveGame.savedWorlds.Add(WorldManager.currentWorld);
        Save();
    }

    public static void Save()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // File.Create truncates any existing file, so the file holds only the latest save.
        FileStream file = File.Create(Application.persistentDataPath + SAVE_PATH);
        formatter.Serialize(file, currentSaveGame);
        file.Close();
    }

    static void Load()
    {
        if (File.Exists(Application.persistentDataPath + SAVE_PATH))
        {
            BinaryFormatter formatter = new BinaryFormatter { Binder = new SaveGameBinder() };
            FileStream file = File.Open(Application.persistentDataPath + SAVE_PATH, FileMode.Open);
            try
            {
                currentSaveGame = (SaveGame)formatter.Deserialize(file);
                file.Close();
            }
            catch (System.Exception e)
            {
                // The stream is closed first so the copy and the delete in ResetPlayerSavegame can
                // reach the file.
                file.Close();
                // The unreadable file is kept beside the fresh save, so nothing of it is lost.
                Debug.LogException(e);
                // Passing true replaces any earlier .bak.
                File.Copy(Application.persistentDataPath + SAVE_PATH, Application.persistentDataPath + SAVE_PATH + ".bak", true);
                ResetPlayerSavegame();
            }
        }
        else
        {
            currentSaveGame = new SaveGame();
        }
    }

    public static void ResetPlayerSavegame()
    {
        File.Delete(Application.persistentDataPath + SAVE_PATH);
        currentSaveGame = new SaveGame();
        Save();
    }

    /// <summary>
    /// Lets the formatter create only the types a save game is made of; a file naming any other
    /// type fails to load.
    /// </summary>
    class SaveGameBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            // A list is allowed for the element types below.
            System.Type element = type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : type;
            if (element == typeof(int) || element == typeof(SaveGame) || element == typeof(ProgressionManager.Progress) || element == typeof(World)
                || element != null && (element.DeclaringType == typeof(SaveGame) || element.DeclaringType == typeof(World)))
                return type;
            throw new SerializationException("Not part of a save game: " + typeName);
        }
    }
}
