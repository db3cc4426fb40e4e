/*
 * Exposes the player's fog and snow particle systems through a static reference set in Awake, so
 * other scripts can play, stop or clear both together. Both fields must be assigned in the
 * Inspector, since each method calls both systems.
 */
using UnityEngine;

public class PlayerParticles : MonoBehaviour
{
    // General Singleton Structure for access from everywhere
    public static PlayerParticles Singleton
    {
        get { return singleton; }
    }
    private static PlayerParticles singleton;


    [Tooltip("Assign the player's particles systems here")]
    public ParticleSystem playerFogParticles;
    [Tooltip("Assign the player's particles systems here")]
    public ParticleSystem playerSnowParticles;

    public void ClearParticles()
    {
        playerFogParticles.Clear();
        playerSnowParticles.Clear();
    }

    public void StopParticles()
    {
        playerFogParticles.Stop();
        playerSnowParticles.Stop();
    }

    public void StartParticles()
    {
        playerFogParticles.Play();
        playerSnowParticles.Play();
    }


    void Awake()
    {
        if (singleton != null)
        {
            // Only the earlier component is destroyed, not its GameObject; the newest instance
            // wins.
            Destroy(singleton);
        }

        singleton = this;
    }



    // Start is called before the first frame update
    void Start()
    {
        
    }

    
}
