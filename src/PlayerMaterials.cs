/*
 * Holds a static reference to the latest PlayerMaterials to wake, exposing the playerBodyParts
 * object whose children are colored.
 */
using UnityEngine;

public class PlayerMaterials : MonoBehaviour
{
    public static PlayerMaterials Singleton
    {
        get { return singleton; }
    }
    private static PlayerMaterials singleton;


    [Tooltip("Assign the player's bodyparts-Gameobject here, all of it's children will be colored.")]
    public GameObject playerBodyParts;

    void Awake()
    {
        if (singleton != null)
        {
            // Destroys only the earlier component, not its GameObject.
            Destroy(singleton);
        }

        singleton = this;
    }



    // Start is called before the first frame update
    void Start()
    {
        
    }

   
}
