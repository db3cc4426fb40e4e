using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public static class GlobalGameManager
{
    const string SAVE_PATH = ("/saveGame.gd");
    const int FLIGHT_SCENE = 0;

    public static SaveGame currentSaveGame;

    static GlobalGameManager()
    {
        Load();
    }

    public static void LoadFlight()
    {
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
        FileStream file = File.Create(Application.persistentDataPath + SAVE_PATH);
        formatter.Serialize(file, currentSaveGame);
        file.Close();
    }

    static void Load()
    {
        if (File.Exists(Application.persistentDataPath + SAVE_PATH))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + SAVE_PATH, FileMode.Open);
            try
            {
                currentSaveGame = (SaveGame)formatter.Deserialize(file);
                file.Close();
            }
            catch (System.Exception)
            {
                file.Close();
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
}
