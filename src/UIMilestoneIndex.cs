using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIMilestoneIndex : MonoBehaviour
{
    Text text;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame from the current save game, so level changes show without any
        // event.
        text.text = GlobalGameManager.currentSaveGame.progress.level.ToString();
    }
}
