/*
 * Shows the high score in a Text each frame, preferring the online entry over the saved local
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIHighscoreDisplay : MonoBehaviour
{
    private Text highscore;

    private void Awake()
    {
        highscore = GetComponent<Text>();
    }

    private void Update()
    {
        // Scores of 4 or less, including the default 0 before the download arrives, fall back to
        // the local save, as does having no Steam.
        if (SteamIntegration.Singleton.currentHighscoreEntry.m_nScore <= 4 || !SteamManager.Initialized)
        {
            highscore.text = GlobalGameManager.currentSaveGame.highscore.ToString();
        }
        else
        {
            highscore.text = SteamIntegration.Singleton.currentHighscoreEntry.m_nScore.ToString();
        }
    }
}
