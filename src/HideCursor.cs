using UnityEngine;

public class HideCursor : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        Cursor.visible = false;
        // Locked keeps the pointer centred in the game view; both settings apply once, on Start.
        Cursor.lockState = CursorLockMode.Locked;
    }
}
