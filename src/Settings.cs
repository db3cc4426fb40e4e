/*
 * Each Update clamps every float parameter to its min/max and copies the "Ambient Light" value
 * into actualValues. SaveChangesAllSettings then rewrites RenderSettings.ambientLight, keeping its
 * hue and saturation and replacing its brightness. In absolute mode the brightness is the
 * parameter. In additive mode it is the parameter plus the brightness the light had before, and
 * both results are clamped to 0..1.
 */
using System.Collections.Generic;
using UnityEngine;

public class Settings : MonoBehaviour
{
    /// <summary>
    /// SetAmbientCurrentValue and GetAmbientCurrentValue use entry 0, while ManageGivenFloat finds
    /// the ambient entry by its name.
    /// </summary>
    [SerializeField] public List<ParamterInformationFloat> floatParamteres;

    [SerializeField] private AmbientCalculation ambientLightCalculation;

    [System.Serializable]
    private struct CurrentSettings
    {
        [Tooltip("The Current Value of the Ambient Light ")]
        public float ambientLight;
    }

    [System.Serializable]
    public struct ParamterInformationFloat
    {
        [Tooltip("Name of the Paramter")]
        public string name;
        [Tooltip("Minimum possbile value you can set")]
        public float min;
        [Tooltip("Maximum possbile value you can set")]
        public float max;
        [Tooltip("Default Value for the paramter.")]
        public float defaultValue;
        [Tooltip("Current Value of the paramter.")]
        public float currentValue;
        [Tooltip("Information to the paramter, what does it do")]
        public string info;
    }

    private enum AmbientCalculation
    {
        absolute, additiv
    }

    /// <summary>
    /// ambientLight holds the clamped parameter that SaveChangesAllSettings turns into brightness.
    /// </summary>
    private CurrentSettings actualValues;
    // The colour last written and the brightness the ambient light had before it, which additive
    // mode adds to; a colour set by anything else becomes the new base.
    private Color writtenAmbient;
    private float baseAmbientValue;

    private void Update()
    {
        IterateAllFloats(floatParamteres);
        SaveChangesAllSettings();
    }

    private void IterateAllFloats(List<ParamterInformationFloat> givenList)
    {
        foreach (ParamterInformationFloat para in givenList)
        {
            ManageGivenFloat(para);
        }
    }

    private void ManageGivenFloat(ParamterInformationFloat currentSettings)
    {
        // The parameter is a struct copy, so the clamp reaches only actualValues below, never the
        // list. Example: min 0, max 1 and value 1.5 give 1.
        currentSettings.currentValue = Mathf.Clamp(currentSettings.currentValue, currentSettings.min, currentSettings.max);


        // Any other name is clamped and otherwise ignored.
        switch (currentSettings.name)
        {
            case "Ambient Light":
                if (actualValues.ambientLight != currentSettings.currentValue)
                {
                    actualValues.ambientLight = currentSettings.currentValue;
                }
                break;
        }   
    }

    public void SaveChangesAllSettings()
    {
        Color color = RenderSettings.ambientLight;
        // A colour that differs from the last write, including the first call, becomes the new
        // base brightness.
        if (color != writtenAmbient) baseAmbientValue = Utility.ColorToColorHSV(color).value;

        float light = 1;
        switch (ambientLightCalculation)
        {
            case AmbientCalculation.absolute:
                light = Mathf.Clamp01(actualValues.ambientLight);
                break;
            case AmbientCalculation.additiv:
                // Additive mode adds the parameter to the base brightness, clamped to 0..1.
                light = Mathf.Clamp01(actualValues.ambientLight + baseAmbientValue);
                break;
        }

        // Hue and saturation come from the colour read at the start of the call.
        RenderSettings.ambientLight = Color.HSVToRGB(Utility.ColorToColorHSV(color).hue, Utility.ColorToColorHSV(color).saturation, light);
        // Remembered so the next call can tell its own write from a change made elsewhere.
        writtenAmbient = RenderSettings.ambientLight;
    }


    public void SetAmbientCurrentValue(float value)
    {
        // The list indexer returns a copy, so the entry is changed and then stored back. An empty
        // list throws here.
        ParamterInformationFloat ambient = floatParamteres[0];
        ambient.currentValue = value;
        floatParamteres[0] = ambient;
    }

    public float GetAmbientCurrentValue()
    {
        return floatParamteres[0].currentValue;
    }
}
