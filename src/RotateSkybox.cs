/*
 * Turns the skybox object about a reference point by a random angle each time a level is
 * generated.
 */
using UnityEngine;

public class RotateSkybox : MonoBehaviour
{
    private static RotateSkybox singleton;
    public static RotateSkybox Singleton => singleton;

    /// <summary>
    /// Must be assigned in the inspector; it is dereferenced on every rotation.
    /// </summary>
    [SerializeField]
    GameObject rotationReferenceObject = null;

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
        
    }

    /// <summary>
    /// Whole degrees from 0 to 359 about the vertical axis through the reference object. The angle
    /// comes from the seeded Random sequence, so a seed repeats its rotation.
    /// </summary>
    public void RotateSkyboxAroundMapCenter()
    {
        gameObject.transform.RotateAround(rotationReferenceObject.transform.position, Vector3.up, Random.Range(0, 360));
    }
}
