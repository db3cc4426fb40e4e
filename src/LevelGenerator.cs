/*
 * Builds a level from a World's seed and keeps the single generator instance that other scripts
 * reach through Singleton. GenerateLevel throws away the previous geometry and seeds Unity's
 * random generator. It then picks a weighted colour preset, drives ColorGenerator to recolour
 * lights, sky, UI and the obstacle textures, and picks a weighted terrain preset. Next it records
 * the spawn box and spawns a clone of the terrain preset. Finally it can clear meshes along three
 * rays from the player's spawn point. The preset pickers write running weight totals back into the
 * inspector lists before drawing.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later instances destroy themselves, so Singleton
    /// keeps pointing at the first one.
    /// </summary>
    private static LevelGenerator singleton;
    public static LevelGenerator Singleton
    {
        get { return singleton; }
    }

    /// <summary>
    /// When the debug flags are set, the weighted draw is skipped and the library is indexed
    /// directly, so an index outside the list throws.
    /// </summary>
    [Tooltip("If checked, the terrain generator will use the inspector terrain presets with the inex specified in the int below.")]
    public bool DEBUG_PICK_TERRAINPRESET_BY_INDEX;
    [Tooltip("If bool above is checked the generator will pick the terrain preset with the certain index. ")]
    public int DEBUG_TERRAINPRESET_INDEX;

    [Tooltip("If checked, the terrain generator will use the inspector color presets with the inex specified in the int below.")]
    public bool DEBUG_PICK_COLORPRESET_BY_INDEX;
    [Tooltip("If bool above is checked the generator will pick the color preset with the certain index. ")]
    public int DEBUG_COLORPRESET_INDEX;

    [Tooltip("Portal Prefab that will be spawned by portal probes.")]
    public GameObject portalPrefab;

    [Tooltip("All shapes used for the main geometry.")]
    public List<GameObject> mainShapeLibrary;

    [Tooltip("All shapes used for cosmetic geometry.")]
    public List<GameObject> cosmeticShapeLibrary;

    [Tooltip("All available terrain presets.")]
    public List<TerrainPresetSetup> terrainPresetLibrary;

    /// <summary>
    /// Weight is the relative chance of being picked; cumulativeWeight is overwritten by
    /// PickTerrainPreset on every draw.
    /// </summary>
    [System.Serializable]
    public struct TerrainPresetSetup
    {
        public TerrainPreset preset;
        public int weight;
        [HideInInspector]
        public int cumulativeWeight;
    }

    [Tooltip("This list stores all currently available ColorPresets")]
    public List<ColorPresetSetup> colorPresetLibrary;

    [System.Serializable]
    public struct ColorPresetSetup
    {
        public ColorPreset preset;
        public int weight;
        [HideInInspector]
        public int cumulativeWeight;
    }

    [Tooltip("The Material used by the obstacles in the level.")]
    public Material obstacleMaterial;

    [Tooltip("The Material used by the clouds in the skybox.")]
    public Material cloudMaterial;

    [Tooltip("The Material used by the objects in the skybox.")]
    public Material skyboxObjectMaterial;

    [Tooltip("The Material used by the Level's Water-Plane.")]
    public Material waterPlaneMaterial;
    [Tooltip("The Material used by the Skybox-Water-Plane.")]
    public Material skyboxWaterMaterial;

    [Tooltip("The Material used by the portals.")]
    public Material portalMaterial;

    [Tooltip("The original Texture used for Color-Dislpacement.")]
    public Texture2D originalObstacleTexture;
    [Tooltip("The colorized Texture used by the obstacles.")]
    public RenderTexture colorizedObstacleTexture;

    [Tooltip("The original Top-Texture used for Color-Dislpacement.")]
    public Texture2D originalObstacleTextureTop;
    [Tooltip("The colorized Top-Texture used by the obstacles.")]
    public RenderTexture colorizedObstacleTextureTop;

    [Tooltip("Material that contains the Color Displacement Shader.")]
    public Material colorDispMaterial;

    [Tooltip("Put a Plane from the scene, using the standard unity Material here to see the colorized obstacle Texture during runtime. For the Debuggizzle.")]
    public GameObject debugTexturePlane;

    [Tooltip("Material that sets the color for blurred UI-Backgrounds.")]
    public Material uiBackgroundMaterial;

    [Tooltip("Material that sets the color for UI-Texts.")]
    public Material uiTextMaterial;

    #region map generation
    /// <summary>
    /// Axis-aligned box filled by CalculateSpawnBounds from this object's position and scale,
    /// exposed read-only below.
    /// </summary>
    Vector3 minSpawnBounds;
    Vector3 maxSpawnBounds;
    public Vector3 spawnCenter;
    Vector3 currentSpawnPos;

    ColorPreset currentColorPreset;
    TerrainPreset currentTerrainPreset;

    public Vector3 MinSpawnBounds { get { return minSpawnBounds; } }
    public Vector3 MaxSpawnBounds { get { return maxSpawnBounds; } }

    [HideInInspector]
    public GameObject levelGeometry;

    [HideInInspector]
    public List<GameObject> obstacles;

    /// <summary>
    /// Captured once in Start, before any level is generated.
    /// </summary>
    Vector3 originalPosition;
    #endregion

    #region miscelaneous variables

    /// <summary>
    /// Lengths of the forward, downward and diagonal rays cast from the player spawn when
    /// doSafetyCheck is on.
    /// </summary>
    public bool doSafetyCheck = true;
    public float forwardSafetyRaycastLength = 200f;
    public float downwardSafetyRaycastLength = 200f;
    public float diagonalSafetyRaycastLength = 200f;
    #endregion

    #region getters
    public Vector3 OriginalPosition
    {
        get
        {
            return originalPosition;
        }
    }

    public ColorPreset CurrentColorPreset
    {
        get
        {
            return currentColorPreset;
        }
    }

    public TerrainPreset CurrentTerrainPreset
    {
        get
        {
            return currentTerrainPreset;
        }
    }
    #endregion

    void Awake()
    {
        if (singleton != null)
        {
            Destroy(gameObject);
        }
        else
        {
            singleton = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // GetComponent returns null without a MeshRenderer, so this object needs one. Hiding it
        // leaves the box used for spawn bounds invisible.
        GetComponent<MeshRenderer>().enabled = false;
        originalPosition = transform.position;
    }

    /// <summary>
    /// Trigger Level generation.
    /// </summary>
    public void GenerateLevel(World world)
    {
        // Without a world there is no seed, so nothing is reset and the old level stays.
        if (world == null) return;

        Camera.main.GetComponent<IOCcam>().ResetCullingGroup();

        obstacles.Clear();

        if (levelGeometry != null)
        {
            // Destroy only takes effect at the end of the frame, so deactivating first removes the
            // old geometry from view and physics at once.
            levelGeometry.SetActive(false);
            Destroy(levelGeometry);
        }


        // Every Random call after this draws from the seeded sequence: colour pick, complementary
        // flag, terrain pick, skybox rotation. Reordering these calls changes which level a given
        // seed produces.
        UnityEngine.Random.InitState(world.seed);

        if (DEBUG_PICK_COLORPRESET_BY_INDEX)
            currentColorPreset = colorPresetLibrary[DEBUG_COLORPRESET_INDEX].preset;
        else
            currentColorPreset = PickColorPreset(colorPresetLibrary);


        // Even chance of a complementary scheme, from the seeded sequence.
        bool complimentary = (UnityEngine.Random.value > 0.5f) ? true : false;
        ColorGenerator.currentColorScheme = ColorGenerator.GenerateNewColorScheme(currentColorPreset.keyColorConstraints, complimentary);
        WorldManager.currentWorld.ColorScheme = ColorGenerator.currentColorScheme;
        WorldManager.currentWorld.FogSettings = ColorGenerator.GenerateFogSettings(currentColorPreset.fogConstraints);

        ColorGenerator.SetBackgroundColor(currentColorPreset.backgroundColorSettings);
        ColorGenerator.SetDirectionalLight(currentColorPreset.directionalLightConstraints);
        ColorGenerator.SetAmbientLight(currentColorPreset.ambientLightConstraints);
        ColorGenerator.ColorizeClouds(currentColorPreset.cloudColorConstraints);
        ColorGenerator.ColorizeSkyboxObjects();
        ColorGenerator.ColorizeUI();
        ColorGenerator.ColorizeUIBackgrounds();

        // The freshly coloured side and top textures are bound to the obstacle material's
        // _TexSides and _TexBase slots below.
        colorizedObstacleTexture = ColorGenerator.ColorizeTexture(singleton.originalObstacleTexture, false);
        colorizedObstacleTextureTop = ColorGenerator.ColorizeTexture(Singleton.originalObstacleTextureTop, true);

        obstacleMaterial.SetTexture("_TexSides", singleton.colorizedObstacleTexture);
        obstacleMaterial.SetTexture("_TexBase", singleton.colorizedObstacleTextureTop);

        if (debugTexturePlane != null)
        {
            debugTexturePlane.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", colorizedObstacleTexture);
        }

        // New parent object for this level's geometry; the next GenerateLevel call destroys it.
        levelGeometry = new GameObject();
        levelGeometry.name = "Level Geometry";
        levelGeometry.AddComponent<MakeObjectSelectionBase>();


        if (DEBUG_PICK_TERRAINPRESET_BY_INDEX)
            currentTerrainPreset = terrainPresetLibrary[DEBUG_TERRAINPRESET_INDEX].preset;
        else
            currentTerrainPreset = PickTerrainPreset(terrainPresetLibrary);

        // Bounds are read before and after the skybox rotation; the second call leaves the values
        // taken from the transform after rotating.
        CalculateSpawnBounds();
        RotateSkybox.Singleton.RotateSkyboxAroundMapCenter();
        CalculateSpawnBounds();


        // Spawn runs on a clone, so the library preset is not changed.
        TerrainPreset terrain = Instantiate(currentTerrainPreset);
        terrain.gameObject.name = "Current Terrain Preset";
        terrain.Spawn();


        if (doSafetyCheck)
        {
            Transform spawnPos = LocalGameManager.Singleton.playerSpawnPosition;

            RaycastHit[] frontRaycastResults = Physics.RaycastAll(spawnPos.position, spawnPos.forward, forwardSafetyRaycastLength);
            foreach (RaycastHit hit in frontRaycastResults)
            {
                // Any hit object with a MeshRenderer that is not tagged Player is destroyed,
                // clearing the view and landing area around the spawn.
                if (hit.collider != null && hit.collider.gameObject.GetComponent<MeshRenderer>() != null && hit.collider.tag != "Player")
                    Destroy(hit.collider.gameObject);
            }

            // Debug lines stay in the Scene view for 50 seconds.
            Debug.DrawLine(spawnPos.position, spawnPos.position + spawnPos.forward * forwardSafetyRaycastLength, Color.red, 50);

            RaycastHit[] downRaycastResults = Physics.RaycastAll(spawnPos.position, Vector3.down, downwardSafetyRaycastLength);
            foreach (RaycastHit hit in downRaycastResults)
            {
                if (hit.collider != null && hit.collider.gameObject.GetComponent<MeshRenderer>() != null && hit.collider.tag != "Player")
                    Destroy(hit.collider.gameObject);
            }

            Debug.DrawLine(spawnPos.position, spawnPos.position + Vector3.down * downwardSafetyRaycastLength, Color.red, 50);

            // Down plus forward, normalised: with a level forward vector this ray points 45
            // degrees below the spawn's facing.
            RaycastHit[] diagonalRaycastResults = Physics.RaycastAll(spawnPos.position, (Vector3.down + spawnPos.forward).normalized, diagonalSafetyRaycastLength);
            foreach (RaycastHit hit in diagonalRaycastResults)
            {
                Debug.Log(hit.collider.gameObject);
                if (hit.collider != null && hit.collider.gameObject.GetComponent<MeshRenderer>() != null && hit.collider.tag != "Player")
                    Destroy(hit.collider.gameObject);
            }

            Debug.DrawLine(spawnPos.position, spawnPos.position + (Vector3.down + spawnPos.forward).normalized * diagonalSafetyRaycastLength, Color.red, 50);
        }
    }

    /// <summary>
    /// Calculates the spawn boundaries in world coordinates based on the generator's position and scale.
    /// </summary>
    void CalculateSpawnBounds()
    {
        // The full localScale is the box size, centred on the position: position (0,0,0) and scale
        // (100,20,100) give min (-50,-10,-50) and max (50,10,50).
        minSpawnBounds.x = transform.position.x - transform.localScale.x / 2f;
        minSpawnBounds.y = transform.position.y - transform.localScale.y / 2f;
        minSpawnBounds.z = transform.position.z - transform.localScale.z / 2f;

        maxSpawnBounds.x = transform.position.x + transform.localScale.x / 2f;
        maxSpawnBounds.y = transform.position.y + transform.localScale.y / 2f;
        maxSpawnBounds.z = transform.position.z + transform.localScale.z / 2f;

        spawnCenter = transform.position;
    }



    /// <summary>
    /// Weighted draw: running totals are stored in each entry, then one integer below the total
    /// selects the first entry whose total exceeds it. An empty list throws at the last-entry
    /// lookup.
    /// </summary>
    TerrainPreset PickTerrainPreset(List<TerrainPresetSetup> presets)
    {
        int currentCumulativeWeight = 0;
        for (int i = 0; i < presets.Count; i++)
        {
            currentCumulativeWeight += presets[i].weight;

            // The list indexer returns a copy of the struct, so the copy is changed and written
            // back.
            TerrainPresetSetup tempSetup = presets[i];
            tempSetup.cumulativeWeight = currentCumulativeWeight;

            presets[i] = tempSetup;
        }

        // Integer Range excludes the maximum. Weights 3, 1 and 2 give totals 3, 4 and 6 and a
        // value from 0 to 5. Values 0–2 pick the first entry, 3 the second, and 4–5 the third.
        int randomPickValue = Random.Range(0, presets[presets.Count - 1].cumulativeWeight);

        TerrainPreset pickedPreset = null;

        foreach (TerrainPresetSetup setup in presets)
        {
            // Zero-weight entries never match. If every weight is zero, the value is 0, no total
            // exceeds it, and null is returned.
            if (setup.cumulativeWeight > randomPickValue)
            {
                pickedPreset = setup.preset;
                break;
            }
        }

        return pickedPreset;
    }

    /// <summary>
    /// Same weighted draw as PickTerrainPreset, applied to the colour library.
    /// </summary>
    ColorPreset PickColorPreset(List<ColorPresetSetup> presets)
    {
        int currentCumulativeWeight = 0;
        for (int i = 0; i < presets.Count; i++)
        {
            currentCumulativeWeight += presets[i].weight;

            ColorPresetSetup tempSetup = presets[i];
            tempSetup.cumulativeWeight = currentCumulativeWeight;

            presets[i] = tempSetup;
        }

        int randomPickValue = Random.Range(0, presets[presets.Count - 1].cumulativeWeight);

        ColorPreset pickedPreset = null;

        foreach (ColorPresetSetup setup in presets)
        {
            if (setup.cumulativeWeight > randomPickValue)
            {
                pickedPreset = setup.preset;
                break;
            }
        }

        return pickedPreset;
    }



}
