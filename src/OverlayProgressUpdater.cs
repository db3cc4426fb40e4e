/*
 * Animates a progress slider and level number from the values they last showed to the current
 * save's level and milestone progress. Awake and OnDisable snap both to the saved values.
 * UpdateProgressUI starts a coroutine that fills the bar once for each level gained and then up to
 * the new progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OverlayProgressUpdater : MonoBehaviour
{
    public Slider progressSlider;
    public Text levelIndicator;
    public Text moneyIndicator;
    public GameObject presetUnlockNotification;
    public RectTransform targetCanvas;

    private float sliderFillReference;
    public float sliderFillTime = 1.5f;

    private float moneyFillReference;

    private int lastLevel = 1;

    public void Awake()
    {
        progressSlider.value = GlobalGameManager.currentSaveGame.progress.MilestoneProgress;
        lastLevel = GlobalGameManager.currentSaveGame.progress.level;
        levelIndicator.text = lastLevel.ToString();
    }

    public void UpdateProgressUI()
    {
        StartCoroutine(UpdateSlider());
    }

    IEnumerator UpdateSlider()
    {
        // If the saved level is lower than lastLevel, neither branch runs and the display is left
        // as it is.
        if(lastLevel == GlobalGameManager.currentSaveGame.progress.level)
        {
            sliderFillReference = 0;

            while (progressSlider.value < GlobalGameManager.currentSaveGame.progress.MilestoneProgress)
            {
                // SmoothDamp only approaches its target, so aiming 0.1 past the progress lets the
                // value cross it and end the loop; the exact value is set afterwards.
                progressSlider.value = Mathf.SmoothDamp(progressSlider.value, GlobalGameManager.currentSaveGame.progress.MilestoneProgress +0.1f, ref sliderFillReference, sliderFillTime);
                yield return null;
            }

            progressSlider.value = GlobalGameManager.currentSaveGame.progress.MilestoneProgress;
        }
        else if(lastLevel < GlobalGameManager.currentSaveGame.progress.level)
        {
            // Example: lastLevel 3, saved level 5, progress 0.4: the bar fills twice, the label
            // shows 4 then 5, and then the bar fills from 0 to 0.4.
            int levelOverhead = GlobalGameManager.currentSaveGame.progress.level - lastLevel;

            for(int i = 0; i < levelOverhead; i++)
            {
                // The velocity is cleared for each fill so speed from the previous fill does not
                // carry over.
                sliderFillReference = 0;

                while (progressSlider.value < 1)
                {
                    progressSlider.value = Mathf.SmoothDamp(progressSlider.value, 1.3f, ref sliderFillReference, sliderFillTime);
                    yield return null;
                }                

                progressSlider.value = 1;
                lastLevel++;
                levelIndicator.text = lastLevel.ToString();
                yield return new WaitForSeconds(0.2f);
                progressSlider.value = 0;
            }
            sliderFillReference = 0;

            while (progressSlider.value < GlobalGameManager.currentSaveGame.progress.MilestoneProgress)
            {
                progressSlider.value = Mathf.SmoothDamp(progressSlider.value, GlobalGameManager.currentSaveGame.progress.MilestoneProgress + 0.1f, ref sliderFillReference, sliderFillTime);
                yield return null;
            }

            progressSlider.value = GlobalGameManager.currentSaveGame.progress.MilestoneProgress;
        }
    }

    private void OnDisable()
    {
        progressSlider.value = GlobalGameManager.currentSaveGame.progress.MilestoneProgress;
        lastLevel = GlobalGameManager.currentSaveGame.progress.level;
        levelIndicator.text = lastLevel.ToString();
    }
}
