using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIComboScoreDisplay : MonoBehaviour
{
    private Text combo;

    private void Awake()
    {
        combo = GetComponent<Text>();
    }

    private void Update()
    {
        // Falls back to the local best combo when offline or when the online combo is 4 or less.
        if (SteamIntegration.Singleton.currentComboEntry.m_nScore <= 4 || !SteamManager.Initialized)
        {
            combo.text = GlobalGameManager.currentSaveGame.bestCombo.ToString();
        }
        else
        {
            combo.text = SteamIntegration.Singleton.currentComboEntry.m_nScore.ToString();
        }
    }
}
