/*
 * Holds what a save stores: saved worlds, level progress, run statistics, best scores and
 * remaining approved seeds.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class SaveGame
{
    public List<World> savedWorlds = new List<World>();

    //progress (level & points)
    public ProgressionManager.Progress progress = new ProgressionManager.Progress();

    //Statistics
    [System.Serializable]
    public struct Stats
    {
        public int worldsGenerated;
        public int runCount;
        public int deathCount;
        public int portalCount;
        public int endplaneCount;
    }
    public Stats stats;

    //highscore & bestcombo stuff
    public int highscore;
    public int bestCombo;

    //fixed world seeds
    public List<int> fixedWorldSeeds;
    public int GetFixedSeed() {
        if (fixedWorldSeeds.Count > 0) {
            // Picks a random seed and removes it, so each seed is handed out once; an empty list
            // yields 0.
            int index = Random.Range(0, fixedWorldSeeds.Count);
            int seed = fixedWorldSeeds[index];
            fixedWorldSeeds.RemoveAt(index);
            return seed;
        }
        return 0;
    }


    //default settings
    public SaveGame()
    {
        savedWorlds.Add(null);
        // Needs LocalGameManager.Singleton already set; shares its seed list rather than copying
        // it, so draws here shrink that list too.
        fixedWorldSeeds = LocalGameManager.Singleton.fixedWorldSeeds;
    }
}
