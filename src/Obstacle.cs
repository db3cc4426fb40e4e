using UnityEngine;

/// <summary>
/// Has no behavior of its own.
/// </summary>
public class Obstacle : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
    void Update()
    {

    }
}
