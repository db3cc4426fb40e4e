/*
 * Destroys its own GameObject on the first frame with any key press or any nonzero raw menu axis
 * value.
 */
using UnityEngine;

public class DismissOnAnyInput : MonoBehaviour
{
    void Update()
    {
        if(Input.anyKeyDown || Input.GetAxisRaw("MenuHorizontal") != 0 || Input.GetAxisRaw("MenuVertical") != 0)
        {
            Destroy(gameObject);
        }
    }
}
