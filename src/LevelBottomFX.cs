using UnityEngine;

/// <summary>
/// Fades the screen overlay, portal sound and pitch as the player nears the level bottom or the
/// outer rim. It hands over to the next level once either edge is reached.
/// </summary>
public class LevelBottomFX : MonoBehaviour
{

    // Serialized private variabels to be changed in the Editor
    [SerializeField] private float minBloomIntensity, maxBloomIntensity;
    [SerializeField] private float minAudioVolume, maxAudioVolume;
    [SerializeField] private float minAudioPitch, maxAudioPitch;

    [Tooltip("At which distance to the endplane should the effect start occuring?")]
    [SerializeField] private float distanceToStartEffectBottom;

    [Tooltip("At which distance to the map centre will the pre-teleport effect start occuring?")]
    [SerializeField] private float radiusToStartEffectSides;

 
    [Tooltip("At which distance from the map centre will the player be teleported to the next map?")]
    [SerializeField] private float radiusToTeleportSides;


    [Tooltip("This Curve determines how the effect is applied, as the player get closer to endplane. Does it grow linear or exponentially, etc?")]
    [SerializeField] private AnimationCurve effectCurveBloom;
    [Tooltip("This Curve determines how the effect is applied, as the player get closer to endplane. Does it grow linear or exponentially, etc?")]
    [SerializeField] private AnimationCurve effectCurveVolume;
    [Tooltip("This Curve determines how the effect is applied, as the player get closer to endplane. Does it grow linear or exponentially, etc?")]
    [SerializeField] private AnimationCurve effectCurvePitch;



    // 'Backend' shit to be set automatically at start
    GameObject levelBottomPlane;
    GameObject mainCam;
    float playerY;
    float levelBottomY;
    float distanceToBottom;
    Vector2 playerPosHorizontal;
    Vector2 cameraPosHorizontal;
    Vector2 mapCentreHorizontal;

    // Start is called before the first frame update
    void Start()
    {
        // Reads the manager singletons, so they must exist before this Start runs. The bottom
        // height and map centre are cached once and never refreshed.
        levelBottomPlane = LocalGameManager.Singleton.levelBottomPlane;
        // The main camera must carry a ScreenOverlay effect, which is looked up on every frame.
        mainCam = LocalGameManager.Singleton.playerCamManager.mainCamera.mainCameraReference.gameObject;
        levelBottomY = levelBottomPlane.transform.position.y;
        // Only x and z are kept, so height plays no part in the side check.
        mapCentreHorizontal = new Vector2(LevelGenerator.Singleton.OriginalPosition.x, LevelGenerator.Singleton.OriginalPosition.z);

    }

    // Update is called once per frame
    void Update()
    {
        // While alive, the player's position drives the effect, and a factor of 1 calls
        // OnEndPlaneEnter. Otherwise the camera's position drives only the overlay.
        ApplyLevelBottomEffect();

    }


    /// <summary>
    /// Returns the horizontal distance from the position of the Character to the map centre.
    /// </summary>
    /// <returns></returns>
    float CalculatePlayerHorizontalDistanceToCentre()
    {
        playerPosHorizontal = new Vector2(transform.position.x, transform.position.z);
        float currDistanceHorizontal = (playerPosHorizontal - mapCentreHorizontal).magnitude;

        return currDistanceHorizontal;
    }

    /// <summary>
    /// Returns the horizontal distance from the position of the Camera to the map centre.
    /// </summary>
    /// <returns></returns>
    float CalculateCameraHorizontalDistanceToCentre()
    {
      cameraPosHorizontal = new Vector2(mainCam.gameObject.transform.position.x, mainCam.gameObject.transform.position.z);
      float currDistanceHorizontal = (cameraPosHorizontal - mapCentreHorizontal).magnitude;

       return currDistanceHorizontal;
    }



    /// <summary>
    /// Returns the distance from Player Position to the bottom plane in the Level (Wich to go to)
    /// </summary>
    /// <returns></returns>
    float CalculatePlayerDistanceToLevelBottom()
    {
        playerY = gameObject.transform.position.y;
        // Below the plane counts as on it, so a fall past it between two frames still hands over.
        distanceToBottom = Mathf.Max(0f, playerY - levelBottomY);

        return distanceToBottom;
    }

    /// <summary>
    /// Returns the distance from Camera Position to the bottom plane in the Level (Wich to go to)
    /// </summary>
    /// <returns></returns>
    float CalculateCameraDistanceToLevelBottom()
    {
        float cameraY = mainCam.transform.position.y;
        distanceToBottom = Mathf.Abs(levelBottomY - cameraY);

        return distanceToBottom;
    }




    /// <summary>
    /// Calculates the factor of the level-bottom teleport effect from the distances to the bottom and to the centre
    /// </summary>
    /// <param name="currDistanceToLevelBottom"></param>
    /// <param name="currDistanceToCentreHorizontal"></param>
    /// <returns></returns>
    float CalculateTeleportEffectFactor(float currDistanceToLevelBottom, float currDistanceToCentreHorizontal)
    {

        float returnValue;

        // Fromula factor to be put through the curve - For the bottom proximation. Works only within a certain distance to the bottom
        float currentEffectFactor;
        // Bottom factor is 0 at distanceToStartEffectBottom and 1 on the plane. E.g. start 20 and
        // distance 5 gives 1 - 5/20 = 0.75.
        if (currDistanceToLevelBottom <= distanceToStartEffectBottom)
        {
            currentEffectFactor = 1 - (currDistanceToLevelBottom / distanceToStartEffectBottom);
        }
        else
        {
            currentEffectFactor = 0;
        }

        // Fromula factor to be put through the curve - For the side proximation. Works only within a certain distance to the middle
        float currentEffectFactorHorz = Mathf.Clamp01((currDistanceToCentreHorizontal - radiusToStartEffectSides) / (radiusToTeleportSides - radiusToStartEffectSides));

        // Picks the largest factor
        if (currentEffectFactor >= currentEffectFactorHorz) returnValue = currentEffectFactor;
        else returnValue = currentEffectFactorHorz;

        // The larger factor wins, so whichever edge is relatively closer drives the effect. The
        // side factor is 0 inside radiusToStartEffectSides and reaches 1 at radiusToTeleportSides,
        // clamped. E.g. 40 and 50 with distance 45 gives 0.5. It rises outward only while
        // radiusToTeleportSides is the larger radius.
        return returnValue;
    }

    /// <summary>
    /// Applys the Bloom, Volume and Pitch effect on the final level-bottom teleport he player, depending on his position
    /// </summary>
    void ApplyLevelBottomEffect()
    {
        // First we check if the actual player is playing, or if he is only spectating via camera while being dededded
        if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
        {
            // We calculate the amount of the overall effect 
            float effectAmount = CalculateTeleportEffectFactor(CalculatePlayerDistanceToLevelBottom(), CalculatePlayerHorizontalDistanceToCentre());

            // If the amount of effect is the trigger value, we get him out of there
            if (effectAmount >= 1) LocalGameManager.Singleton.OnEndPlaneEnter();

            // Shape and Transform the curve to obtain desired effect amounts for Bloom, Volume, and Pitch
            float effectAmountBloom = effectCurveBloom.Evaluate(effectAmount);
            // Curve outputs are used as Lerp weights, which Mathf.Lerp clamps to 0..1. Curve
            // values outside that range just hold the min or max.
            float effectAmountVolume = effectCurveVolume.Evaluate(effectAmount);
            float effectAmountPitch = effectCurvePitch.Evaluate(effectAmount);



           //Setting the desired Bloom, Volume, and Pitch
            mainCam.GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay>().intensity = Mathf.Lerp(minBloomIntensity, maxBloomIntensity, effectAmountBloom);
            // Scaled by the effects volume setting, so the fade stays relative to the player's
            // chosen level.
            AudioManager_02.Singleton.portalProximityAudioSource.volume = Mathf.Lerp(minAudioVolume, maxAudioVolume, effectAmountVolume) * SettingsManager.Singleton.GetEffectsVolume();
            AudioManager_02.Singleton.portalProximityAudioSource.pitch = Mathf.Lerp(minAudioPitch, maxAudioPitch, effectAmountPitch);
        }
        else
        {
            // We calculate the amount of the overall effect
            float effectAmount = CalculateTeleportEffectFactor(CalculateCameraDistanceToLevelBottom(), CalculateCameraHorizontalDistanceToCentre());

            // Shape and Transform the curve to obtain desired effect amounts for Bloom, Volume, and Pitch
            float effectAmountBloom = effectCurveBloom.Evaluate(effectAmount);

            // Setting the desired Bloom and End-Plane-Proximation audio effect value
            mainCam.GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay>().intensity = Mathf.Lerp(minBloomIntensity, maxBloomIntensity, effectAmountBloom);
            // When not alive, volume and pitch are held at their minimum values. Only the overlay
            // still follows the camera.
            AudioManager_02.Singleton.portalProximityAudioSource.volume = Mathf.Lerp(minAudioVolume, maxAudioVolume, 0) * SettingsManager.Singleton.GetEffectsVolume();
            AudioManager_02.Singleton.portalProximityAudioSource.pitch = Mathf.Lerp(minAudioPitch, maxAudioPitch, 0);
        }
        



    }

}
