/*
 * Writes the local user's global combo rank from SteamIntegration into a Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIComboRank : MonoBehaviour
{
    private Text rank;

    private void Awake()
    {
        rank = GetComponent<Text>();
    }

    private void Update()
    {
        // Shows no rank when the online combo is 4 or less.
        if (SteamIntegration.Singleton.currentComboEntry.m_nScore <= 4 || !SteamManager.Initialized)
        {
            rank.text = "NO ONLINE RANK";
        }
        else
        {
            // A score of 5 or more shows text such as RANK #12; the default entry before any
            // download has score 0 and shows no rank.
            rank.text = "RANK #" + SteamIntegration.Singleton.currentComboEntry.m_nGlobalRank;
        }
    }
}
