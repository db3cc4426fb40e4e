using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class UIMilestoneSlider : MonoBehaviour
{
    Slider slider;

    // Start is called before the first frame update
    void Start()
    {
        slider = GetComponent<Slider>();

    }

    // Update is called once per frame
    void Update()
    {
        // Copied every frame; the Slider clamps values outside its own min and max.
        slider.value = GlobalGameManager.currentSaveGame.progress.MilestoneProgress;
    }
}
