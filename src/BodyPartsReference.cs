using UnityEngine;

public class BodyPartsReference : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, so it stays null until this object's first frame runs.
    /// </summary>
    public static BodyPartsReference singelton;

    // Start is called before the first frame update
    void Start()
    {
        singelton = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
