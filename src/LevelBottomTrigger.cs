using UnityEngine;

/// <summary>
/// Sits at the bottom of the level and ends the run when the player falls into it.
/// </summary>
public class LevelBottomTrigger : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        
    }

    void OnTriggerEnter(Collider c)
    {
        // The state check keeps the end from firing when the player is not racing, e.g. after the
        // run has already ended.
        if (c.CompareTag("Player")&&LocalGameManager.Singleton.playerState==LocalGameManager.PlayerState.Flying)
        {
            LocalGameManager.Singleton.OnEndPlaneEnter();
        }
    }
}
