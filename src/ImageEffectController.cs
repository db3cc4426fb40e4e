using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class ImageEffectController : MonoBehaviour
{
    public static ImageEffectController singelton;

    [System.Serializable]
    public struct bloomEffect
    {
        [Tooltip("In Seconds, how long should it wait to change Bloom.")]
        public float transitionDelay;

        [Tooltip("How fast is the transition.")]
        public float transitionSpeed;

        [Tooltip("Threshold value in the shadows")]
        public float thresholdInShadows;

        [Tooltip("Threshold value in the light")]
        public float thresholdInLight;

        [Tooltip("The GameObject which represents the main Directional Light.")]
        public GameObject directionalLightGameObject;
    }

    [Tooltip("All variables related to the Bloom Effect.")]
    public bloomEffect bloomEffectParameter;

    /// <summary>
    /// Starts above the range; the first clamp brings it down to the lit end, 1 + delay * speed.
    /// </summary>
    float bloomThresholdFactor = 4;

    void Awake()
    {
        if (singelton)
        {
            // Removes only this component, not its GameObject, so the first instance stays the
            // singleton.
            Destroy(this);
        }
        else
        {
            singelton = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The factor stays frozen while no player exists.
        if (PlayerMovement.Singleton == null) return;
        clampBloomFactor();
        CalculateBloomThresholdFactor();
        SetBloomExposure();
    }

    public void setFogSettings(Material globalFogMaterial)
    {

        // Any exception is only logged; the material keeps its previous values.
        try
        {
            if (globalFogMaterial != null && WorldManager.currentWorld.FogSettings != null)
            {
                Color fogColor = WorldManager.currentWorld.FogSettings.fogColor;
                float fogDistance = WorldManager.currentWorld.FogSettings.fogDistance;
                float fogIntensity = WorldManager.currentWorld.FogSettings.fogIntensity;
                float fogOpacity = WorldManager.currentWorld.FogSettings.fogOpacity;

                globalFogMaterial.SetColor("_FogColor", fogColor);
                globalFogMaterial.SetFloat("_FogDistance", fogDistance);
                globalFogMaterial.SetFloat("_FogIntensity", fogIntensity);
                globalFogMaterial.SetFloat("_FogOpacity", fogOpacity);
            }
        }
        catch
        {
            Debug.Log("no Fog Settings setted");
        }
    }

    /// <summary>
    /// Limits the bloomThresholdFactor by two values: 
    /// 
    /// - 0 - bloomEffectParameter.transitionDelay * bloomEffectParameter.transitionSpeed
    /// - 1 + bloomEffectParameter.transitionDelay * bloomEffectParameter.transitionSpeed 
    /// 
    /// The delay is subtracted so that the Bloom Factor stays in the shadows ,and light area a bit is a transitionDelay is set.
    /// </summary>
    public void clampBloomFactor()
    {
        // Example: delay 2 and speed 0.5 give the range -1 to 2. Leaving the light from 2 takes 2
        // seconds to reach 1, where the threshold starts to move.
        bloomThresholdFactor = Mathf.Clamp(bloomThresholdFactor, 0 - (bloomEffectParameter.transitionDelay * bloomEffectParameter.transitionSpeed), 1 + (bloomEffectParameter.transitionDelay * bloomEffectParameter.transitionSpeed));
    }

    /// <summary>
    /// Cast a raycast towards the directional light to determine whether we are in the light or shadow and 
    /// then change the bloomThresholdFactor by incrementing it if we are in the light or decrementing it if we are in the dark.
    /// </summary>
    public void CalculateBloomThresholdFactor()
    {
        RaycastHit hit;
        Physics.Raycast(PlayerMovement.Singleton.gameObject.transform.position
            , -bloomEffectParameter.directionalLightGameObject.transform.forward, out hit);

        // No collider between the player and the light counts as lit; the ray has no length limit.
        if (hit.collider == null)
        {
            bloomThresholdFactor += Time.deltaTime * bloomEffectParameter.transitionSpeed;
        }
        else
        {
            bloomThresholdFactor -= Time.deltaTime * bloomEffectParameter.transitionSpeed;
        }
    }

    /// <summary>
    /// Sets the Bloom threshold accrcording to our bloom factor, and our shadow, and light thresholds 
    /// </summary>
    public void SetBloomExposure()
    {
        // Lerp clamps its weight to 0..1, so a factor outside that range shows no change;
        // proximity caps the weight at 1 - proximityAmount.
        CameraManager.singelton.mainCamera.mainCameraReference.GetComponent<BloomOptimized>().threshold = Mathf.Lerp(bloomEffectParameter.thresholdInShadows, bloomEffectParameter.thresholdInLight, Mathf.Min(bloomThresholdFactor, 1.0f-(PlayerProximeter.Singleton.proximityAmount)));
    }
}
