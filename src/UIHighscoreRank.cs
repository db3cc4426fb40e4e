/*
 * Shows the global high-score rank each frame, or a no-rank text when offline or when the online
 * score is 4 or less.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIHighscoreRank : MonoBehaviour
{
    private Text rank;

    private void Awake()
    {
        rank = GetComponent<Text>();
    }

    private void Update()
    {
        if(SteamIntegration.Singleton.currentHighscoreEntry.m_nScore <= 4 || !SteamManager.Initialized)
        {
            rank.text = "NO ONLINE RANK";
        } else
        {
            rank.text = "RANK #" + SteamIntegration.Singleton.currentHighscoreEntry.m_nGlobalRank;
        }
    }
}
