using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class PostProcessingSetting : MonoBehaviour 
{
    private Toggle toggle;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
    }

    /// <summary>
    /// The listener is added first, so assigning isOn below calls SetPostProcessing whenever the
    /// stored state differs.
    /// </summary>
    private void OnEnable()
    {
        toggle.onValueChanged.AddListener(delegate
        {
            SetPostProcessing();
        });

        toggle.isOn = SettingsManager.Singleton.GetPostProcessing();
    }

    private void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(delegate
        {
            SetPostProcessing();
        });
    }

    private void SetPostProcessing()
    {
        SettingsManager.Singleton.SetPostProcessing(toggle.isOn);
    }
}
