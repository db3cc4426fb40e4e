// The world part of the flight scene: the level generator with its spawn volume, materials and
// textures; the shape libraries, portal, terrain presets and colour presets it draws from; the
// rotating skybox; the level bottom plane; and the player's particles and materials that the
// colour generator paints. Blank placeholder art throughout.
using System.Collections.Generic;
using UnityEngine;
using Probe = TerrainPreset.MProbe;

public static partial class FlightScene
{
    // The spawn volume: x and z from -100 to 100, y from 5 to 65. The player spawns at
    // (0, 60, -90), inside it near its back and top, facing +z across it; the safety rays
    // (forward, down, down-forward) clear lanes from there.
    static readonly Vector3 SpawnVolumeCentre = new Vector3(0f, 35f, 0f);
    static readonly Vector3 SpawnVolumeSize = new Vector3(200f, 60f, 200f);

    static void BuildWorld()
    {
        // ---- Materials and textures the generator colours ----
        Material obstacle = Mat("Obstacle (Triplanar)");
        obstacle.SetFloat("_TintStrength", 0.5f);
        obstacle.SetFloat("_TintStrengthTop", 0.3f);
        Material portalMaterial = Mat("Portal");
        Material cloud = Mat("Clouds"), skyboxObjects = Mat("Skybox Objects"), skyboxWater = Mat("Skybox Water");
        Material waterPlane = Mat("Water Plane"), levelBound = Mat("Level Bound");
        RenderSettings.skybox = Mat("Skybox");

        // ---- Shape libraries (prefabs) ----
        var mainShapes = new List<GameObject>
        {
            ShapePrefab("Rock Block", V(1f, 1f, 1f), obstacle),
            ShapePrefab("Rock Pillar", V(0.6f, 1f, 0.6f), obstacle),
            ShapePrefab("Rock Slab", V(1f, 0.5f, 1f), obstacle),
            ShapePrefab("Rock Wall", V(1f, 1f, 0.4f), obstacle),
        };
        var cosmeticShapes = new List<GameObject>
        {
            ShapePrefab("Tree", V(0.5f, 1f, 0.5f), obstacle),
            ShapePrefab("Boulder", V(1f, 0.6f, 1f), obstacle),
        };

        // ---- Portal prefab: a trigger on the root, its visual on a child. The root has no
        // MeshRenderer, so the safety rays (which only remove rendered colliders) leave it be;
        // its layer keeps the player's proximity casts from counting it as an obstacle.
        GameObject portal = Engine.Prefab("Portal");
        portal.layer = IgnoreRaycastLayer;
        portal.transform.localScale = V(14f, 14f, 2f);
        Add<BoxCollider>(portal, "isTrigger", true);
        portal.AddComponent<Portal>();
        Add<MeshRenderer>(Obj("Portal Surface", portal.transform), "sharedMaterial", portalMaterial);

        // ---- Terrain and colour presets (prefabs) ----
        var terrainPresets = new List<LevelGenerator.TerrainPresetSetup>
        {
            new LevelGenerator.TerrainPresetSetup { preset = PillarsPreset(), weight = 3 },
            new LevelGenerator.TerrainPresetSetup { preset = MesasPreset(), weight = 2 },
        };
        var colorPresets = new List<LevelGenerator.ColorPresetSetup>
        {
            new LevelGenerator.ColorPresetSetup { preset = DaylightColors(), weight = 2 },
            new LevelGenerator.ColorPresetSetup { preset = DuskColors(), weight = 1 },
        };

        // ---- The level generator: its transform is the spawn volume ----
        GameObject generator = Obj("Level Generator", root, typeof(MeshRenderer), typeof(LevelGenerator));
        generator.transform.position = SpawnVolumeCentre;
        generator.transform.localScale = SpawnVolumeSize;
        generator.GetComponent<MeshRenderer>().sharedMaterial = Mat("Spawn Volume (editor only)");
        Set(generator.GetComponent<LevelGenerator>(),
            "portalPrefab", portal,
            "mainShapeLibrary", mainShapes,
            "cosmeticShapeLibrary", cosmeticShapes,
            "terrainPresetLibrary", terrainPresets,
            "colorPresetLibrary", colorPresets,
            "obstacleMaterial", obstacle,
            "cloudMaterial", cloud,
            "skyboxObjectMaterial", skyboxObjects,
            "waterPlaneMaterial", waterPlane,
            "skyboxWaterMaterial", skyboxWater,
            "portalMaterial", portalMaterial,
            "originalObstacleTexture", new Texture2D(64, 64) { name = "Obstacle Sides" },
            "originalObstacleTextureTop", new Texture2D(64, 64) { name = "Obstacle Top" },
            "colorDispMaterial", Mat("Color Displacement"),
            "uiBackgroundMaterial", Mat("UI Background"),
            "uiTextMaterial", Mat("UI Text"),
            "obstacles", new List<GameObject>(),
            "doSafetyCheck", true,
            "forwardSafetyRaycastLength", 200f,
            "downwardSafetyRaycastLength", 200f,
            "diagonalSafetyRaycastLength", 200f);

        // ---- Skybox: turned about the map centre by each level's seed ----
        GameObject skybox = Obj("Skybox", root, typeof(RotateSkybox));
        skybox.transform.position = SpawnVolumeCentre;
        Set(skybox.GetComponent<RotateSkybox>(), "rotationReferenceObject", generator);
        Add<MeshRenderer>(Obj("Clouds", skybox.transform), "sharedMaterial", cloud);
        Add<MeshRenderer>(Obj("Skybox Objects", skybox.transform), "sharedMaterial", skyboxObjects);
        Add<MeshRenderer>(Obj("Skybox Water", skybox.transform), "sharedMaterial", skyboxWater);

        // ---- Level bottom: a wide trigger below the spawn volume, ending the run (and
        // changing the world) when the player falls into it. The trigger root has no
        // MeshRenderer: the generator's safety rays remove every rendered collider they cross,
        // and our raycasts (unlike Unity's defaults) do not skip the Ignore Raycast layer, so
        // the downward ray would destroy it. The fading marker sits on a child without collider.
        levelBottomPlane = Obj("Level Bottom Plane", root, typeof(BoxCollider), typeof(LevelBottomTrigger));
        levelBottomPlane.layer = IgnoreRaycastLayer;
        levelBottomPlane.tag = "Undestroyable";   // spared by non-safety eraser probes, should a preset use them
        levelBottomPlane.transform.position = V(0f, 0f, 0f);
        levelBottomPlane.transform.localScale = V(800f, 2f, 800f);
        levelBottomPlane.GetComponent<BoxCollider>().isTrigger = true;
        GameObject marker = Obj("Level Bottom Marker", levelBottomPlane.transform, typeof(MeshRenderer), typeof(ColorLevelBotton));
        marker.layer = IgnoreRaycastLayer;
        marker.GetComponent<MeshRenderer>().sharedMaterial = levelBound;
        Set(marker.GetComponent<ColorLevelBotton>(), "levelBoundMaterial", levelBound, "transparency", 0.6f,
            "startingDistanceToAppear", 40f, "fadeInOut", Curve(0, 0, 1, 1));
        GameObject water = Obj("Water Plane", root, typeof(MeshRenderer));
        water.transform.position = V(0f, -1f, 0f);
        water.GetComponent<MeshRenderer>().sharedMaterial = waterPlane;
    }

    /// <summary>A box obstacle prefab: collider of the given shape, renderer and Obstacle.</summary>
    static GameObject ShapePrefab(string name, Vector3 colliderSize, Material material)
    {
        GameObject shape = Engine.Prefab(name);
        Add<BoxCollider>(shape, "size", colliderSize);
        Add<MeshRenderer>(shape, "sharedMaterial", material);
        shape.AddComponent<Obstacle>();
        return shape;
    }

    // ---------------------------------------------------------------- terrain presets

    /// <summary>Standing pillars, floating blocks and blocks stuck onto them, props on top.</summary>
    static TerrainPreset PillarsPreset()
    {
        var probes = new List<TerrainPreset.ProbeSetup>
        {
            Setup("Pillars", 30, 50, ObjectProbe(Place(0f, 1f, 0f, 0.25f, 0f, 1f), Size(6, 16, 20, 60, 6, 16), true)),
            Setup("Floating Blocks", 15, 30, ObjectProbe(Place(0f, 1f, 0.35f, 1f, 0.15f, 1f), Size(8, 24, 4, 12, 8, 24), true)),
            Setup("Attached Blocks", 10, 20, ObjectProbe(Place(0f, 1f, 0f, 1f, 0f, 1f), Size(4, 10, 4, 10, 4, 10), false)),
            Setup("Props", 15, 30, CosmeticProbe(Place(0f, 1f, 0.3f, 1f, 0f, 1f), Size(1.5f, 3, 3, 8, 1.5f, 3))),
        };
        probes.AddRange(ClearingProbes());
        probes.Add(Setup("Portal", 1, 1, PortalProbe(PortalPlace(0.25f, 0.3f))));
        return Preset("Terrain Preset - Pillars", V2(2, 4), V2(1, 2), probes);
    }

    /// <summary>Few wide mesas around the middle, thin spires, props stuck onto them.</summary>
    static TerrainPreset MesasPreset()
    {
        var probes = new List<TerrainPreset.ProbeSetup>
        {
            Setup("Mesas", 12, 20, ObjectProbe(Legacy(Curve(0, 0.5f, 1, 0.15f)), Size(20, 40, 10, 30, 20, 40), true)),
            Setup("Spires", 25, 40, ObjectProbe(Place(0f, 1f, 0f, 0.35f, 0f, 1f), Size(3, 6, 30, 60, 3, 6), true)),
            Setup("Props", 10, 25, CosmeticProbe(Place(0f, 1f, 0.3f, 1f, 0f, 1f), Size(1.5f, 3, 3, 8, 1.5f, 3))),
        };
        probes.AddRange(ClearingProbes());
        probes.Add(Setup("Portal", 1, 1, PortalProbe(PortalPlace(0.22f, 0.28f))));
        return Preset("Terrain Preset - Mesas", V2(2, 4), V2(1, 2), probes);
    }

    static TerrainPreset Preset(string name, Vector2 mainShapeCount, Vector2 cosmeticShapeCount, List<TerrainPreset.ProbeSetup> probes)
    {
        GameObject go = Engine.Prefab(name);
        TerrainPreset preset = Add<TerrainPreset>(go,
            "mainShapeCountRange", mainShapeCount, "mainShapeCountChances", Curve(0, 0, 1, 1),
            "cosmeticShapeCountRange", cosmeticShapeCount, "cosmeticShapeCountChances", Curve(0, 0, 1, 1));
        return Set(preset, "probeList", probes);
    }

    /// <summary>
    /// The portal sits straight ahead of the spawn (x within 4 of 0), 30 to 36 high, z from -56
    /// to -40: where a player who pulls up from the start glides through it (with this host's
    /// flight model that path runs from (0, 60, -90) to about (0, 31, -42) in 6 s), while a
    /// player who does nothing dives at 45 degrees beneath it into the level bottom.
    /// </summary>
    static Probe.PositionConstraints PortalPlace(float z0, float z1)
    {
        return Place(0.48f, 0.52f, 0.417f, 0.517f, z0, z1);
    }

    /// <summary>
    /// The safety eraser: rays from the spawn (forward, down, down-forward, up-forward) that
    /// remove rendered obstacles but never the player. No non-safety erasers here: they remove
    /// every collider they cross, the player included, and a world change through the portal
    /// regenerates the level while the player sits on the path to it.
    /// </summary>
    static IEnumerable<TerrainPreset.ProbeSetup> ClearingProbes()
    {
        yield return Setup("Safety Eraser", 1, 1, new Probe
        {
            type = Probe.ProbeType.Ereaser,
            ereaserSettings = new Probe.EreaserSettings { isSafetyEraser = true, length = 200f, positionConstraints = Place(0, 1, 0, 1, 0, 1) }
        });
    }

    static TerrainPreset.ProbeSetup Setup(string name, float minCount, float maxCount, Probe probe)
    {
        return new TerrainPreset.ProbeSetup { probeName = name, probe = probe, spawnCount = V2(minCount, maxCount), spawnCountChances = Curve(0, 0, 1, 1) };
    }

    static Probe ObjectProbe(Probe.PositionConstraints position, Probe.SizeConstraints size, bool floaty)
    {
        return new Probe
        {
            type = Probe.ProbeType.Object,
            objectSettings = new Probe.ObjectSettings
            {
                attachmentConstraints = new Probe.AttachmentConstraints { floaty = floaty },
                sizeConstraints = size, positionConstraints = position, rotationConstraints = NoRotation(),
                customLibrary = new List<GameObject>()
            }
        };
    }

    static Probe CosmeticProbe(Probe.PositionConstraints position, Probe.SizeConstraints size)
    {
        return new Probe
        {
            type = Probe.ProbeType.Cosmetic,
            cosmeticSettings = new Probe.CosmeticSettings
            {
                attachmentConstraints = new Probe.AttachmentConstraints { floaty = false },
                sizeConstraints = size, positionConstraints = position, rotationConstraints = NoRotation(),
                customLibrary = new List<GameObject>()
            }
        };
    }

    static Probe PortalProbe(Probe.PositionConstraints position)
    {
        return new Probe
        {
            type = Probe.ProbeType.Portal,
            portalSettings = new Probe.PortalSettings { attachmentConstraints = new Probe.AttachmentConstraints { floaty = true }, positionConstraints = position }
        };
    }

    /// <summary>Absolute fractions of the spawn volume per axis, uniform between the bounds.</summary>
    static Probe.PositionConstraints Place(float x0, float x1, float y0, float y1, float z0, float z1)
    {
        return new Probe.PositionConstraints
        {
            useNewPositionCalculation = true, shape = Curve(0, 1, 1, 1),
            chanceX = Curve(0, x0, 1, x1), chanceY = Curve(0, y0, 1, y1), chanceZ = Curve(0, z0, 1, z1)
        };
    }

    /// <summary>The legacy placement: distance from the centre, height capped by the shape curve.</summary>
    static Probe.PositionConstraints Legacy(AnimationCurve shape)
    {
        return new Probe.PositionConstraints
        {
            useNewPositionCalculation = false, shape = shape,
            chanceX = Curve(0, 0, 1, 1), chanceY = Curve(0, 0, 1, 1), chanceZ = Curve(0, 0, 1, 1)
        };
    }

    static Probe.SizeConstraints Size(float x0, float x1, float y0, float y1, float z0, float z1)
    {
        return new Probe.SizeConstraints
        {
            xScale = V2(x0, x1), yScale = V2(y0, y1), zScale = V2(z0, z1), scaleFactor = 1f,
            chanceCurves = new Utility.Curve3 { x = Curve(0, 0, 1, 1), y = Curve(0, 0, 1, 1), z = Curve(0, 0, 1, 1) }
        };
    }

    /// <summary>No rotation: the stand-in colliders are axis-aligned boxes.</summary>
    static Probe.RotationConstraints NoRotation()
    {
        return new Probe.RotationConstraints
        {
            step = 90, rotationAxis = new Utility.Bool4(),
            rotationChances = new Utility.Curve4 { x = Curve(0, 0, 1, 1), y = Curve(0, 0, 1, 1), z = Curve(0, 0, 1, 1), c = Curve(0, 0, 1, 1) },
            rotationLimits = new Utility.Range4 { x = V2(0, 360), y = V2(0, 360), z = V2(0, 360), c = V2(0, 360) }
        };
    }

    static Vector2 V2(float x, float y) { return new Vector2(x, y); }

    // ---------------------------------------------------------------- colour presets

    static ColorPreset DaylightColors()
    {
        ColorPreset p = Engine.Prefab("Color Preset - Daylight").AddComponent<ColorPreset>();
        p.keyColorConstraints = new[]
        {
            Hsv(V2(0f, 1f), V2(0.3f, 0.7f), V2(0.55f, 0.9f)),
            Hsv(V2(0f, 1f), V2(0.2f, 0.6f), V2(0.45f, 0.85f)),
            Hsv(V2(0f, 1f), V2(0.3f, 0.8f), V2(0.35f, 0.75f)),
            Hsv(V2(0f, 1f), V2(0.1f, 0.4f), V2(0.7f, 1f)),
        };
        FillConstraints(p, V2(0.7f, 0.95f), V2(0.9f, 1.3f), V2(-0.05f, 0.15f));
        return p;
    }

    static ColorPreset DuskColors()
    {
        ColorPreset p = Engine.Prefab("Color Preset - Dusk").AddComponent<ColorPreset>();
        p.keyColorConstraints = new[]
        {
            Hsv(V2(0.55f, 0.95f), V2(0.4f, 0.8f), V2(0.3f, 0.6f)),
            Hsv(V2(0f, 1f), V2(0.4f, 0.8f), V2(0.4f, 0.7f)),
            Hsv(V2(0.5f, 0.8f), V2(0.3f, 0.7f), V2(0.2f, 0.5f)),
            Hsv(V2(0f, 0.15f), V2(0.3f, 0.7f), V2(0.6f, 0.9f)),
        };
        FillConstraints(p, V2(0.35f, 0.6f), V2(0.5f, 0.9f), V2(-0.15f, 0.05f));
        return p;
    }

    static ColorPreset.ColorConstraints Hsv(Vector2 hue, Vector2 saturation, Vector2 value)
    {
        return new ColorPreset.ColorConstraints { hueRange = hue, saturationRange = saturation, valueRange = value };
    }

    /// <summary>Lights, fog, background, clouds and particles, all from key colours with bounded S/V.</summary>
    static void FillConstraints(ColorPreset p, Vector2 fogValue, Vector2 lightIntensity, Vector2 backgroundDeviation)
    {
        p.directionalLightConstraints = new ColorPreset.DirectionalLightConstraints
        {
            useThisKeycolor = 3, randomIntensity = true, intensityRange = lightIntensity, customIntensity = 1f,
            ColorConstraints = Hsv(V2(0f, 1f), V2(0f, 0.3f), V2(0.8f, 1f)),
            randomizeSaturation = true, SaturationRange = V2(0f, 0.3f), randomizeValue = true, ValueRange = V2(0.85f, 1f)
        };
        p.ambientLightConstraints = new ColorPreset.AmbientLightConstraints
        {
            useThisKeycolor = 2, ColorConstraints = Hsv(V2(0f, 1f), V2(0.1f, 0.5f), V2(0.3f, 0.6f)),
            randomizeValue = true, ValueRange = V2(0.35f, 0.65f)
        };
        p.fogConstraints = new ColorPreset.FogConstraints
        {
            useThisKeycolor = 0, ColorConstraints = Hsv(V2(0f, 1f), V2(0.1f, 0.5f), fogValue),
            randomizeValue = true, ValueRange = fogValue,
            fogInstensityRange = V2(1f, 3f), fogOpacityRange = V2(0.1f, 0.5f), fogDistanceRange = V2(80f, 200f)
        };
        p.backgroundColorSettings = new ColorPreset.BackgroundColorSettings { valueDeviationRange = backgroundDeviation };
        p.cloudColorConstraints = new ColorPreset.CloudColorConstraints
        {
            useThisKeycolor = 3, useBackgroundColor = true, valueCalculationCurve = Curve(0, 0.2f, 1, 1),
            ColorConstraints = Hsv(V2(0f, 1f), V2(0f, 0.3f), V2(0.7f, 1f))
        };
        p.playerFogConstraints = new ColorPreset.PlayerFogConstraints
        {
            useThisKeycolor = 0, useBackgroundColor = true, valueCalculationCurve = Curve(0, 0, 1, 1),
            ColorConstraints = Hsv(V2(0f, 1f), V2(0f, 0.4f), V2(0.6f, 1f))
        };
        p.playerSnowConstraints = new ColorPreset.PlayerSnowConstraints
        {
            useThisKeycolor = 3, valueCalculationCurve = Curve(0, 0, 1, 1),
            ColorConstraints = Hsv(V2(0f, 1f), V2(0f, 0.2f), V2(0.85f, 1f)),
            randomizeSaturation = true, SaturationRange = V2(0f, 0.2f), randomizeValue = true, ValueRange = V2(0.85f, 1f)
        };
    }
}
