using UnityEngine;

public class OnCollisionDie : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Only while alive, touching any object not tagged Player kills the player.
    /// </summary>
    private void OnCollisionEnter(Collision c)
    {
        if(LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
        {
            if (!c.gameObject.CompareTag("Player")) PlayerMovement.Singleton.Die();           

        }

    }
}
