using UnityEngine;

/// <summary>
/// Start is empty, so attaching this component has no effect at runtime.
/// </summary>
public class TempColorizeBodyParts : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {


    }
}
