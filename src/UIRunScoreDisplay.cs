using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIRunScoreDisplay : MonoBehaviour
{

    Text runScore;

    // Start is called before the first frame update
    void Start()
    {
        runScore = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Read from the local game manager every frame rather than on score events.
        runScore.text = LocalGameManager.Singleton.ScoreThisRun.ToString();
    }
}
