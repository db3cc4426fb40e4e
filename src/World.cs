/*
 * A serializable saved world: its integer seed, the text the seed came from and which of the two
 * to display, a high score, and a color scheme and fog settings held in private serializable
 * structs. ColorScheme and FogSettings convert between those structs and Unity's Color and
 * ColorGenerator.FogSettings on each access, so each get returns a fresh copy and changes stick
 * only when assigned back. WorldManager makes the current world, using fixed seeds from the save
 * until worldsGenerated reaches fixedWorlds, then random ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class World
{
    public int seed;
    public string alphanumericSeed;

    public enum SeedState { Numeric, Alphanumeric }
    /// <summary>
    /// Stays Numeric, the first enum value, unless a caller marks the world Alphanumeric.
    /// </summary>
    public SeedState seedVisibility;

    public int highscore;

    List<ColorSRL> colorScheme = new List<ColorSRL>();
    ColorSRL keyColor;
    FogSettingsSRL fogSettings = new FogSettingsSRL();    // this must be a serializable mirror of ColorGenerator.FogSettings

    public World()
    {
        // Random.Next excludes its upper bound, so int.MaxValue itself is never chosen.
        var rand = new System.Random();
        this.seed = rand.Next(int.MinValue, int.MaxValue);
    }

    public World(int customSeed)
    {
        // alphanumericSeed stays null until a caller sets it.
        this.seed = customSeed;
    }

    // Tertiary datatypes are handled as encapsulated variables to be safe about deserialization
    
    // WARNING: manipulating data directly on this object instance won't work. You MUST replace this content via get/set hooks.
        public List<Color> ColorScheme
        {
            get
            {
                // Builds a new list on every read, empty when no colors are stored, so editing the
                // returned list leaves the world unchanged.
                List<Color> result = new List<Color>();
                if (colorScheme.Count != 0)
                {
                    foreach (ColorSRL selectedColor in colorScheme)
                    {
                        result.Add(new Color(selectedColor.r, selectedColor.g, selectedColor.b, selectedColor.a));
                    }
                }
                return result;
            }
            set
            {
                // Replaces the stored list with a fresh conversion, copying each color's four
                // channels.
                List<ColorSRL> result = new List<ColorSRL>();
                foreach (Color selectedColor in value)
                {
                    result.Add(new ColorSRL(selectedColor.r, selectedColor.g, selectedColor.b, selectedColor.a));
                }

                this.colorScheme = result;
            }
        }
        
    // WARNING: manipulating data directly on this object instance won't work. You MUST replace this content via get/set hooks.
        public ColorGenerator.FogSettings FogSettings
        {
            get
            {
                // With no assignment yet, the zeroed struct gives a transparent black fog color
                // and zero intensity, opacity and distance.
                return new ColorGenerator.FogSettings
                {
                    fogColor = new Color(this.fogSettings.fogColor.r, this.fogSettings.fogColor.g, this.fogSettings.fogColor.b, this.fogSettings.fogColor.a),
                    fogIntensity = this.fogSettings.fogIntensity,
                    fogOpacity = this.fogSettings.fogOpacity,
                    fogDistance = this.fogSettings.fogDistance
                };
            }
            set
            {
                // Every field is copied into a new struct that replaces the stored one.
                var serializedFog = new FogSettingsSRL();
                serializedFog.fogColor = new ColorSRL(value.fogColor.r, value.fogColor.g, value.fogColor.b, value.fogColor.a);
                serializedFog.fogIntensity = value.fogIntensity;
                serializedFog.fogOpacity = value.fogOpacity;
                serializedFog.fogDistance = value.fogDistance;
                this.fogSettings = serializedFog;
            }
        }

    [Serializable] 
        private struct ColorSRL
        {
            public float r;
            public float g;
            public float b;
            public float a;

            /// <summary>
            /// x, y, z and w map to r, g, b and a in that order, as the color properties pass them.
            /// </summary>
            public ColorSRL(float x, float y, float z, float w)
            {
                r = x;
                g = y;
                b = z;
                a = w;
            }
        }

    [Serializable]
        private struct FogSettingsSRL
        {
            public ColorSRL fogColor;
            public float fogIntensity;
            public float fogOpacity;
            public float fogDistance;
        }
}
    
/// <summary>
/// Each NewWorld call counts toward the save's worldsGenerated and saves; e.g. with fixedWorlds 3,
/// calls made at counts 0, 1 and 2 use GetFixedSeed and the fourth gets a random seed.
/// </summary>
public static class WorldManager
{
    public static World currentWorld;

    public static World NewWorld()
    {
        if(GlobalGameManager.currentSaveGame.stats.worldsGenerated < LocalGameManager.Singleton.fixedWorlds)
            currentWorld = new World(GlobalGameManager.currentSaveGame.GetFixedSeed());
        else
            currentWorld = new World();
        
        // The count rises after the check, so the comparison sees only the worlds made before this
        // one.
        GlobalGameManager.currentSaveGame.stats.worldsGenerated++;
        GlobalGameManager.Save();
        return currentWorld;
    }
}
