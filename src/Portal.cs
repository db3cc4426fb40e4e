/*
 * Scores a portal pass when the player enters this trigger collider while flying. It tells
 * LocalGameManager, shows the portal praise image, and then refreshes the score display.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Portal : MonoBehaviour
{
    private void OnTriggerEnter(Collider c)
    {
        if(c.CompareTag("Player"))
        {
            // Entries in any other player state are ignored.
            if(LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
            {
                LocalGameManager.Singleton.OnPortalEnter();

                //Portal-Praise UI!
                UIManager.Singleton.CallAPraisImage(
                    UIManager.Singleton.stylesLibrary.portal,
                    UIManager.Singleton.firstDelay,
                    ScoreManager.Singleton.praiseSettings.praisesBonus.portal,
                    false,
                    true
                );


                // The score is read after OnPortalEnter, so the display shows the value as it
                // stands after that call.
                UIManager.Singleton.UpdateCurrentScore(LocalGameManager.Singleton.ScoreThisRun);
            }
        }
    }
}
