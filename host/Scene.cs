// The flight scene in its plainest working form, built in code the way Unity would load it from
// the scene file and prefabs: blank placeholder art, the field values the scripts read.
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static partial class FlightScene
{
    /// <summary>
    /// Layer 2 is Unity's built-in Ignore Raycast layer. The player prefab goes on layer 8, and the
    /// proximeter's box cast leaves out both layers.
    /// </summary>
    public const int PlayerLayer = 8, IgnoreRaycastLayer = 2;

    // Objects that one part of the scene builds and another refers to.
    static Transform root;
    static Camera mainCamera;
    static Light mainLight;
    static Transform spawnPoint;
    static GameObject playerPrefab, menuCanvas, flightOverlay, levelBottomPlane;
    static OverlayProgressUpdater progressUpdater;

    /// <summary>Loads the scene anew: every object and callback of the last one is dropped.</summary>
    public static void Load()
    {
        Engine.Reset();
        // Any requested scene index rebuilds this same scene.
        UnityEngine.SceneManagement.SceneManager.sceneLoader = index => Load();
        root = new GameObject("Flight Scene").transform;
        // The root stays inactive while it is built, so no component under it wakes before its
        // fields are set. It is switched on at the end of Load.
        root.gameObject.SetActive(false);
        // BuildUI looks this object up by the name "LocalGameManager" under root, so the name must
        // stay.
        LocalGameManager game = Obj("LocalGameManager", root).AddComponent<LocalGameManager>();
        BuildManagers();
        BuildCamera();
        BuildWorld();
        BuildUI();
        BuildPlayer();
        // This call must follow the builders, because it reads the camera, light, spawn point,
        // prefab, canvases and progress updater they store. fixedWorldSeeds holds one seed for
        // each of the 3 fixedWorlds.
        Set(game, "playerPrefab", playerPrefab, "playerSpawnPosition", spawnPoint,
            "playerCamManager", mainCamera.GetComponent<CameraManager>(),
            "playerCameraBlur", mainCamera.GetComponent<VignetteAndChromaticAberration>(),
            "scoreMoneyFactor", 1f, "flightOverlaycanvas", flightOverlay, "menuOverlayCanvas", menuCanvas,
            "progressUpdater", progressUpdater, "mainLight", mainLight,
            "fixedWorlds", 3, "fixedWorldSeeds", new List<int> { 1111, 2222, 3333 },
            "levelBottomPlane", levelBottomPlane,
            "endplaneOverlay", mainCamera.GetComponent<ScreenOverlay>(), "endplaneEffectDuration", 1.5f,
            "minOverlayIntensity", 0f, "maxOverlayIntensity", 1f, "minAudioVolume", 0f, "maxAudioVolume", 1f,
            "minAudioPitch", 1f, "maxAudioPitch", 2f,
            "overlayCurve", Curve(0, 0, 1, 1), "volumeCurve", Curve(0, 0, 1, 1), "pitchCurve", Curve(0, 0, 1, 1));
        root.gameObject.SetActive(true);
    }

    static void BuildCamera()
    {
        GameObject sun = Obj("Directional Light", root, typeof(Light));
        sun.transform.rotation = Quaternion.Euler(50f, -30f, 0f);
        mainLight = sun.GetComponent<Light>();

        GameObject cam = Obj("Main Camera", root, typeof(Camera), typeof(IOCcam), typeof(BloomOptimized), typeof(ScreenOverlay),
            typeof(VignetteAndChromaticAberration), typeof(CameraManager), typeof(CameraController), typeof(SavePlayerPos), typeof(ImageEffectController));
        // The MainCamera tag is what Camera.main looks for.
        cam.tag = "MainCamera";
        mainCamera = cam.GetComponent<Camera>();
        Set(cam.GetComponent<CameraManager>(),
            "mainCamera", new CameraManager.MainCamera { mainCameraReference = mainCamera },
            "canvasCamera", new CameraManager.CanvasCamera { referenceToInstantiatedCamera = mainCamera },
            "cameraPosOffsetOnMainMenueExit", V(0f, 6f, -14f), "cameraFieldOfViewOnMainMenueExit", 60f);
        Set(cam.GetComponent<CameraController>(), "mainCamera", cam, "offset", V(0f, 4f, 0f), "distanceToCamera", 0.05f,
            "cameraDragEffect", 4f, "smoothness", 0.15f, "smoothnessPlayerVelocity", 0.2f, "smoothnessPlayerPos", 0.05f,
            "whereToLook", V(5f, 5f, 5f), "fieldOfViewFactor", 10f, "shakeInput", Curve(0, 0, 1, 1)).enabled = false;
        Set(cam.GetComponent<SavePlayerPos>(), "stackSize", 20, "savingPeriod", 0.2f);
        // directionalLightGameObject is the sun built at the top of this method.
        Set(cam.GetComponent<ImageEffectController>(), "bloomEffectParameter", new ImageEffectController.bloomEffect
        {
            transitionDelay = 0.5f, transitionSpeed = 2f, thresholdInShadows = 0.3f, thresholdInLight = 0.8f, directionalLightGameObject = sun
        });
    }

    static void BuildPlayer()
    {
        spawnPoint = Obj("Player Spawn", root).transform;
        spawnPoint.position = V(0f, 60f, -90f);

        playerPrefab = Engine.Prefab("Player");
        playerPrefab.tag = "Player";
        playerPrefab.layer = PlayerLayer;
        // Unity's gravity is off here. PlayerMovement gets its own gravity and
        // minGravityPercentage below.
        Rigidbody body = Add<Rigidbody>(playerPrefab, "drag", 1f, "angularDrag", 4f, "useGravity", false);
        Add<BoxCollider>(playerPrefab, "size", V(1f, 0.4f, 1.5f));
        GameObject parts = Obj("Body Parts", playerPrefab.transform);
        // ColorGenerator.ColorizePlayer paints child 0 of every body part.
        foreach (string part in new[] { "Head", "Body", "Left Wing", "Right Wing", "Tail" })
            Add<MeshRenderer>(Obj("Mesh", Obj(part, parts.transform).transform), "sharedMaterial", Mat("Player " + part));
        Add<PlayerMaterials>(playerPrefab, "playerBodyParts", parts);
        Add<PlayerParticles>(playerPrefab, "playerFogParticles", Obj("Fog Particles", playerPrefab.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>(),
            "playerSnowParticles", Obj("Snow Particles", playerPrefab.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        Add<PlayerMovement>(playerPrefab, "acceleration", Struct("TwoDirectionalFloat", "up", 0.05f, "down", 0.1f),
            "dragConstant", 0.01f, "forwardSpeedLimits", new PlayerMovement.Limits { min = 10f, max = 30f },
            "pitch", Struct("PitchStruct", "torque", Struct("TwoDirectionalFloat", "up", 3f, "down", 3f), "sideForce", 5f, "maxRotation", 60f),
            "yaw", Struct("YawStruct", "torque", 3f, "sideForce", 5f, "maxRotation", 30f),
            "gravity", 10f, "minGravityPercentage", 0.2f, "bodyParts", parts, "rb", new[] { body });
        Add<PlayerProximeter>(playerPrefab, "boxCastParameter", new PlayerProximeter.BoxCastParameter
        {
            referenceTransform = playerPrefab.transform, castLength = 8f, layerMask = ~((1 << PlayerLayer) | (1 << IgnoreRaycastLayer))
        });
        Add<LevelBottomFX>(playerPrefab, "minBloomIntensity", 0f, "maxBloomIntensity", 1f, "minAudioVolume", 0f, "maxAudioVolume", 1f,
            "minAudioPitch", 1f, "maxAudioPitch", 2f, "distanceToStartEffectBottom", 20f, "radiusToStartEffectSides", 150f,
            "radiusToTeleportSides", 200f, "effectCurveBloom", Curve(0, 0, 1, 1), "effectCurveVolume", Curve(0, 0, 1, 1),
            "effectCurvePitch", Curve(0, 0, 1, 1));
        playerPrefab.AddComponent<OnCollisionDie>();
    }

    /// <summary>A private nested struct of PlayerMovement, boxed with its fields set.</summary>
    static object Struct(string name, params object[] nameValuePairs)
    {
        // name must be the exact name of a non-public nested type of PlayerMovement. The fields
        // are set on the box itself, because setting an unboxed struct would change a copy, and
        // the box is what gets assigned.
        object value = System.Activator.CreateInstance(typeof(PlayerMovement).GetNestedType(name, System.Reflection.BindingFlags.NonPublic));
        return Set(value, nameValuePairs);
    }
}
