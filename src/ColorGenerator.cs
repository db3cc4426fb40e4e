/*
 * Builds a random palette of key colors in currentColorScheme. From that palette and from
 * ColorPreset constraint objects it derives the colors for fog, lights, background, clouds, skybox
 * materials, player materials, particles and UI. Most setters start from a palette entry chosen by
 * index, and then let enabled flags override it in a fixed order: custom color, a blend of the
 * palette, then a fully random HSV color. They can then re-roll saturation and value before
 * converting back to RGB. The methods share state through static fields and the scene, so the call
 * order matters. A palette generator must run before anything that indexes currentColorScheme,
 * GenerateFogSettings fills newFogSettings for SetBackgroundColor and brightness-based light
 * intensity, and SetBackgroundColor sets the camera background that clouds, player particles and
 * UI read afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class ColorGenerator
{
    [HideInInspector]
    public static List<Color> currentColorScheme = new List<Color>();
    [HideInInspector]
    public static FogSettings newFogSettings = new FogSettings();


    [Serializable]
    [HideInInspector]
    public class FogSettings
    {
        public Color fogColor;
        public float fogIntensity;
        public float fogOpacity;
        public float fogDistance;
    }
    /// <summary>
    /// Clears the palette and fills it with numberOfColors colors from Random.ColorHSV. A zero or
    /// negative count leaves the palette empty, and the later methods that index it will then
    /// throw.
    /// </summary>
    public static List<Color> GenerateNewColorScheme(int numberOfColors)
    {
        currentColorScheme.Clear();
        for(int i = 0; i < numberOfColors; i++)
        {
            Color newColor = UnityEngine.Random.ColorHSV();
            currentColorScheme.Add(newColor);

        }
        return currentColorScheme;
    }

    /// <summary>
    /// Unlike the other overloads, this one does not clear the palette, so it appends
    /// numberOfColors colors after any existing ones. With complimentary set, the second color
    /// generated here keeps its own random saturation and value but takes the hue opposite element
    /// 0 of the list. Element 0 is this call's first color only when the list started empty.
    /// </summary>
    public static List<Color> GenerateNewColorScheme(int numberOfColors, bool complimentary)
    {
        for (int i = 0; i < numberOfColors; i++)
        {
            Color newColor = UnityEngine.Random.ColorHSV();


            if (complimentary && i == 1)
            {
                float keycolorH;
                float keycolorS;
                float keycolorV;
                Color.RGBToHSV(currentColorScheme[0], out keycolorH, out keycolorS, out keycolorV);

                float newColorH;
                float newColorS;
                float newColorV;
                Color.RGBToHSV(newColor, out newColorH, out newColorS, out newColorV);

                // Turns the hue half way round the 0..1 hue wheel: 0.3 becomes 0.8, 0.7 becomes
                // 0.2, and exactly 0.5 becomes 1.0.
                float compValue = 0;
                if (keycolorH <= 0.5)
                {
                    compValue = keycolorH + 0.5f;
                }
                if (keycolorH > 0.5)
                {
                    compValue = keycolorH - 0.5f;
                }

                newColor = Color.HSVToRGB(compValue, newColorS, newColorV);

            }
            currentColorScheme.Add(newColor);
        }
        return currentColorScheme;
    }
    /// <summary>
    /// Clears the palette and builds one color per constraint entry. Each HSV channel is drawn by
    /// Utility.RandomFloatFromRange from that entry's range and likelihood curve. An empty array
    /// leaves the palette empty.
    /// </summary>
    public static List<Color> GenerateNewColorScheme(ColorPreset.ColorConstraints[] keyColorConstraints, bool complimentary)
    {
        currentColorScheme.Clear();

        for (int i = 0; i < keyColorConstraints.Length; i++)
        {
            float newHue = Utility.RandomFloatFromRange(keyColorConstraints[i].hueRange, keyColorConstraints[i].hueLikelyhoodCurve);
            float newSaturation = Utility.RandomFloatFromRange(keyColorConstraints[i].saturationRange, keyColorConstraints[i].saturationLikelyhoodCurve);
            float newValue = Utility.RandomFloatFromRange(keyColorConstraints[i].valueRange, keyColorConstraints[i].valueLikelyhoodCurve);


            // For the second entry the drawn hue is thrown away and replaced by the half-turn of
            // the first color's hue, while the drawn saturation and value are kept. Element 0 here
            // is always this call's first color, because the list was cleared above.
            if (complimentary && i == 1)
            {
                float keycolorH;
                float keycolorS;
                float keycolorV;
                Color.RGBToHSV(currentColorScheme[0], out keycolorH, out keycolorS, out keycolorV);
                if (keycolorH <= 0.5)
                {
                    newHue = keycolorH + 0.5f;
                }
                if (keycolorH > 0.5)
                {
                    newHue = keycolorH - 0.5f;
                }

            }
            Color newColor = Color.HSVToRGB(newHue, newSaturation, newValue);
            currentColorScheme.Add(newColor);
        }
        return currentColorScheme;
    }
    /// <summary>
    /// Blends the palette by chaining Lerp with a fresh random factor per step, so the result stays
    /// inside the range spanned by the palette colors, but later colors weigh more. With three
    /// colors, the expected share is 0.25 each for the first two and 0.5 for the last. A one-color
    /// list returns that color unchanged, and an empty list throws on index 0.
    /// </summary>
    public static Color GetRandomColorWithinColorScheme(List<Color> colorScheme)
    {
        Color returnColor = colorScheme[0];
        for (int i = 1; i < colorScheme.Count; i++)
        {
            returnColor = Color.Lerp(returnColor, colorScheme[i], UnityEngine.Random.value);
        }

        return returnColor;
    }
    /// <summary>
    /// Creates a new FogSettings and stores it in newFogSettings before returning it. The base
    /// color is the palette entry at useThisKeycolor. Each enabled flag below overwrites it in
    /// turn, so when several are set the last wins: random color beats palette blend, which beats
    /// custom color.
    /// </summary>
    public static FogSettings GenerateFogSettings(ColorPreset.FogConstraints fogConstraints)
    {
        newFogSettings = new FogSettings();
        // This index is read before any flag is checked, so an out-of-range useThisKeycolor throws
        // even when a later flag would replace the color.
        newFogSettings.fogColor = currentColorScheme[fogConstraints.useThisKeycolor];


        if (fogConstraints.useCustomColor)
        {
            newFogSettings.fogColor = fogConstraints.customColor;
        }
        if (fogConstraints.useRandomColorFromColoscheme)
        {
            newFogSettings.fogColor = GetRandomColorWithinColorScheme(currentColorScheme);
        }
        if (fogConstraints.useRandomColor)
        {
            float newHue = Utility.RandomFloatFromRange(fogConstraints.ColorConstraints.hueRange, fogConstraints.ColorConstraints.hueLikelyhoodCurve);
            float newSaturation = Utility.RandomFloatFromRange(fogConstraints.ColorConstraints.saturationRange, fogConstraints.ColorConstraints.saturationLikelyhoodCurve);
            float newValue = Utility.RandomFloatFromRange(fogConstraints.ColorConstraints.valueRange, fogConstraints.ColorConstraints.valueLikelyhoodCurve);

            newFogSettings.fogColor = Color.HSVToRGB(newHue, newSaturation, newValue);

        }

        float hue;
        float saturation;
        float value;
        // Saturation and value re-rolls work on the chosen color in HSV, so the hue of the chosen
        // color is always kept.
        Color.RGBToHSV(newFogSettings.fogColor, out hue, out saturation, out value);

        if (fogConstraints.randomizeSaturation)
        {
            saturation = Utility.RandomFloatFromRange(fogConstraints.SaturationRange, fogConstraints.saturationLikelyhoodCurve);
        }
        if (fogConstraints.randomizeValue)
        {
            value = Utility.RandomFloatFromRange(fogConstraints.ValueRange, fogConstraints.valueLikelyhoodCurve);
        }

        // Caps brightness at 1.2, so a value range reaching past that cannot make the fog any
        // brighter.
        if (value > 1.2f)
        {
            value = 1.2f;
        }

        newFogSettings.fogColor = Color.HSVToRGB(hue, saturation, value);

        // Intensity is clamped to zero or more. Opacity and distance are used exactly as drawn
        // from their ranges.
        newFogSettings.fogIntensity = Mathf.Clamp(Utility.RandomFloatFromRange(fogConstraints.fogInstensityRange, fogConstraints.fogIntensityLikelyhoodCurve), 0, Mathf.Infinity);
        newFogSettings.fogOpacity = Utility.RandomFloatFromRange(fogConstraints.fogOpacityRange, fogConstraints.fogOpacityLikelyhoodCurve);
        newFogSettings.fogDistance = Utility.RandomFloatFromRange(fogConstraints.fogDistanceRange, fogConstraints.fogDistanceLikelyhoodCurve);

        return newFogSettings;
    }
    /// <summary>
    /// Chooses the main light color with the same flag order as the fog (key color, then custom,
    /// palette blend, random; the last enabled flag wins), then optionally re-rolls saturation and
    /// value. It writes color and intensity to LocalGameManager.Singleton.mainLight.
    /// </summary>
    public static void SetDirectionalLight(ColorPreset.DirectionalLightConstraints directionalLightConstraints)
    {
        Color newColor = currentColorScheme[directionalLightConstraints.useThisKeycolor];


        if (directionalLightConstraints.useCustomColor)
        {
            newColor = directionalLightConstraints.customColor;
        }
        if (directionalLightConstraints.useRandomColorFromColoscheme)
        {
            Color rndCol = GetRandomColorWithinColorScheme(currentColorScheme);
            // This branch keeps the hue and saturation of the blended color but takes its
            // brightness from customColor. customColor therefore still affects the result when
            // useCustomColor is off.
            newColor = Color.HSVToRGB(ColorGenerator.RgbToHsv(rndCol).x, ColorGenerator.RgbToHsv(rndCol).y, ColorGenerator.RgbToHsv(directionalLightConstraints.customColor).z);

        }
        if (directionalLightConstraints.useRandomColor)
        {
            float newHue = Utility.RandomFloatFromRange(directionalLightConstraints.ColorConstraints.hueRange, directionalLightConstraints.ColorConstraints.hueLikelyhoodCurve);
            float newSaturation = Utility.RandomFloatFromRange(directionalLightConstraints.ColorConstraints.saturationRange, directionalLightConstraints.ColorConstraints.saturationLikelyhoodCurve);
            float newValue = Utility.RandomFloatFromRange(directionalLightConstraints.ColorConstraints.valueRange, directionalLightConstraints.ColorConstraints.valueLikelyhoodCurve);

            newColor = Color.HSVToRGB(newHue, newSaturation, newValue);
        }

        float hue;
        float saturation;
        float value;
        Color.RGBToHSV(newColor, out hue, out saturation, out value);

        if (directionalLightConstraints.randomizeSaturation)
        {
            saturation = Utility.RandomFloatFromRange(directionalLightConstraints.SaturationRange, directionalLightConstraints.saturationLikelyhoodCurve);
        }
        if (directionalLightConstraints.randomizeValue)
        {
            value = Utility.RandomFloatFromRange(directionalLightConstraints.ValueRange, directionalLightConstraints.valueLikelyhoodCurve);
        }
        newColor = Color.HSVToRGB(hue, saturation, value);

        LocalGameManager.Singleton.mainLight.color = newColor;


        // Intensity starts at customIntensity. randomIntensity replaces it, and
        // intensityBasedOnWorldBrightness, checked last, replaces either.
        float useTheseIntensity = directionalLightConstraints.customIntensity;
        if (directionalLightConstraints.randomIntensity)
        {
            useTheseIntensity = Utility.RandomFloatFromRange(directionalLightConstraints.intensityRange, directionalLightConstraints.intensityLikelyhoodCurve);
        }
        if (directionalLightConstraints.intensityBasedOnWorldBrightness)
        {
            // Maps fog brightness linearly into intensityRange. InverseLerp(0, 1, v) clamps v to
            // 0..1, so with range (0.5, 1.5) and fog value 0.4 the intensity is 0.9, and fog
            // brighter than 1 gives the top of the range. It reads newFogSettings, so
            // GenerateFogSettings has to run first.
            float normValue = Mathf.InverseLerp(0, 1, ColorGenerator.RgbToHsv(newFogSettings.fogColor).z);
            useTheseIntensity = Mathf.Lerp(directionalLightConstraints.intensityRange.x, directionalLightConstraints.intensityRange.y, normValue);
        }
        LocalGameManager.Singleton.mainLight.intensity = useTheseIntensity;
    }

    /// <summary>
    /// Uses the same color selection as the directional light, with the blend branch again taking
    /// brightness from customColor. The result is written to RenderSettings.ambientSkyColor.
    /// </summary>
    public static void SetAmbientLight(ColorPreset.AmbientLightConstraints ambientLightConstraints)
    {
        Color newColor = currentColorScheme[ambientLightConstraints.useThisKeycolor];


        if (ambientLightConstraints.useCustomColor)
        {
            newColor = ambientLightConstraints.customColor;
        }
        if (ambientLightConstraints.useRandomColorFromColoscheme)
        {
            Color rndCol = GetRandomColorWithinColorScheme(currentColorScheme);
            newColor = Color.HSVToRGB(ColorGenerator.RgbToHsv(rndCol).x, ColorGenerator.RgbToHsv(rndCol).y, ColorGenerator.RgbToHsv(ambientLightConstraints.customColor).z);

        }
        if (ambientLightConstraints.useRandomColor)
        {
            float newHue = Utility.RandomFloatFromRange(ambientLightConstraints.ColorConstraints.hueRange, ambientLightConstraints.ColorConstraints.hueLikelyhoodCurve);
            float newSaturation = Utility.RandomFloatFromRange(ambientLightConstraints.ColorConstraints.saturationRange, ambientLightConstraints.ColorConstraints.saturationLikelyhoodCurve);
            float newValue = Utility.RandomFloatFromRange(ambientLightConstraints.ColorConstraints.valueRange, ambientLightConstraints.ColorConstraints.valueLikelyhoodCurve);

            newColor = Color.HSVToRGB(newHue, newSaturation, newValue);
        }

        float hue;
        float saturation;
        float value;
        Color.RGBToHSV(newColor, out hue, out saturation, out value);

        if (ambientLightConstraints.randomizeSaturation)
        {
            saturation = Utility.RandomFloatFromRange(ambientLightConstraints.SaturationRange, ambientLightConstraints.saturationLikelyhoodCurve);
        }
        if (ambientLightConstraints.randomizeValue)
        {
            value = Utility.RandomFloatFromRange(ambientLightConstraints.ValueRange, ambientLightConstraints.valueLikelyhoodCurve);
        }
        newColor = Color.HSVToRGB(hue, saturation, value);

        RenderSettings.ambientSkyColor = newColor;
    }

    /// <summary>
    /// Derives the background from the fog color, keeping hue and saturation and shifting
    /// brightness by a random offset from valueDeviationRange. For example, fog value 0.6 with
    /// range (-0.1, 0.2) gives a value between 0.5 and 0.8. The result is capped at 1.3 and written
    /// to the main camera and the skybox _Tint. This must run after GenerateFogSettings and before
    /// the methods that read the camera background.
    /// </summary>
    public static void SetBackgroundColor(ColorPreset.BackgroundColorSettings backgroundColorSettings)
    {
        Color newBgColor = newFogSettings.fogColor;

        float hue;
        float saturation;
        float value;
        Color.RGBToHSV(newBgColor, out hue, out saturation, out value);

        value = UnityEngine.Random.Range(value + backgroundColorSettings.valueDeviationRange.x, value + backgroundColorSettings.valueDeviationRange.y);
        if (value > 1.3f)
        {
            value = 1.3f;
        }

        newBgColor = Color.HSVToRGB(hue, saturation, value);

        Camera.main.backgroundColor = newBgColor;
        RenderSettings.skybox.SetColor("_Tint", newBgColor);
    }

    /// <summary>
    /// Uses the same selection order as the lights, plus one option checked first:
    /// useBackgroundColor takes the camera background and remaps its brightness through
    /// valueCalculationCurve, keeping hue and saturation. Any later enabled flag still overrides
    /// it.
    /// </summary>
    public static void ColorizeClouds(ColorPreset.CloudColorConstraints cloudColorConstraints)
    {
        Color newColor = currentColorScheme[cloudColorConstraints.useThisKeycolor];


        if (cloudColorConstraints.useBackgroundColor)
        {
            newColor = Camera.main.backgroundColor;

            // The curve maps the background's value to the new value. For example, a curve that
            // halves its input turns 0.8 into 0.4.
            newColor = Color.HSVToRGB(Utility.ColorToColorHSV(newColor).hue, Utility.ColorToColorHSV(newColor).saturation, cloudColorConstraints.valueCalculationCurve.Evaluate(Utility.ColorToColorHSV(newColor).value));


        }
        if (cloudColorConstraints.useCustomColor)
        {
            newColor = cloudColorConstraints.customColor;
        }
        if (cloudColorConstraints.useRandomColorFromColoscheme)
        {
            Color rndCol = GetRandomColorWithinColorScheme(currentColorScheme);
            newColor = Color.HSVToRGB(ColorGenerator.RgbToHsv(rndCol).x, ColorGenerator.RgbToHsv(rndCol).y, ColorGenerator.RgbToHsv(cloudColorConstraints.customColor).z);

        }
        if (cloudColorConstraints.useRandomColor)
        {
            float newHue = Utility.RandomFloatFromRange(cloudColorConstraints.ColorConstraints.hueRange, cloudColorConstraints.ColorConstraints.hueLikelyhoodCurve);
            float newSaturation = Utility.RandomFloatFromRange(cloudColorConstraints.ColorConstraints.saturationRange, cloudColorConstraints.ColorConstraints.saturationLikelyhoodCurve);
            float newValue = Utility.RandomFloatFromRange(cloudColorConstraints.ColorConstraints.valueRange, cloudColorConstraints.ColorConstraints.valueLikelyhoodCurve);

            newColor = Color.HSVToRGB(newHue, newSaturation, newValue);
        }

        float hue;
        float saturation;
        float value;
        Color.RGBToHSV(newColor, out hue, out saturation, out value);

        if (cloudColorConstraints.randomizeSaturation)
        {
            saturation = Utility.RandomFloatFromRange(cloudColorConstraints.SaturationRange, cloudColorConstraints.saturationLikelyhoodCurve);
        }
        if (cloudColorConstraints.randomizeValue)
        {
            value = Utility.RandomFloatFromRange(cloudColorConstraints.ValueRange, cloudColorConstraints.valueLikelyhoodCurve);
        }
        newColor = Color.HSVToRGB(hue, saturation, value);

        // The chosen color goes into five color slots of the cloud material, so all of those slots
        // end up with the same color.
        LevelGenerator.Singleton.cloudMaterial.SetColor(Shader.PropertyToID("_Color"), newColor);
        LevelGenerator.Singleton.cloudMaterial.SetColor(Shader.PropertyToID("_KeyColor02"), newColor);
        LevelGenerator.Singleton.cloudMaterial.SetColor(Shader.PropertyToID("_KeyColor03"), newColor);
        LevelGenerator.Singleton.cloudMaterial.SetColor(Shader.PropertyToID("_KeyColor04"), newColor);
        LevelGenerator.Singleton.cloudMaterial.SetColor(Shader.PropertyToID("_TopColor"), newColor);

        LevelGenerator.Singleton.cloudMaterial.SetColor(Shader.PropertyToID("_FogColor"), RenderSettings.fogColor);
        // FogSettings is a class, so the changes below act on the object this property returns,
        // and no copy is made here. The cloud fog uses a fixed distance of 100, intensity raised
        // by 0.5, and the camera background as its color.
        FogSettings cloudFogSettings = WorldManager.currentWorld.FogSettings;

        cloudFogSettings.fogDistance = 100;
        cloudFogSettings.fogIntensity = cloudFogSettings.fogIntensity + 0.5f;

        cloudFogSettings.fogColor = Camera.main.backgroundColor;

        // Fog is applied from the adjusted settings, and then _BackgroundColor also receives the
        // camera background.
        Utility.SetCustomFog(LevelGenerator.Singleton.cloudMaterial, cloudFogSettings);

        LevelGenerator.Singleton.cloudMaterial.SetColor(Shader.PropertyToID("_BackgroundColor"), Camera.main.backgroundColor);
    }

    /// <summary>
    /// Applies Utility.SetTriplanarColors, the current world's fog and the camera background to the
    /// skybox object, skybox water and water plane materials. It takes no parameters, so it depends
    /// on the world fog and camera background already being set.
    /// </summary>
    public static void ColorizeSkyboxObjects()
    {
        Utility.SetTriplanarColors(LevelGenerator.Singleton.skyboxObjectMaterial);


        FogSettings skyBoxFogSettings = WorldManager.currentWorld.FogSettings;

        Utility.SetCustomFog(LevelGenerator.Singleton.skyboxObjectMaterial, skyBoxFogSettings);

        LevelGenerator.Singleton.skyboxObjectMaterial.SetColor(Shader.PropertyToID("_BackgroundColor"), Camera.main.backgroundColor);


        Utility.SetTriplanarColors(LevelGenerator.Singleton.skyboxWaterMaterial);
        Utility.SetTriplanarColors(LevelGenerator.Singleton.waterPlaneMaterial);
        LevelGenerator.Singleton.skyboxWaterMaterial.SetColor(Shader.PropertyToID("_BackgroundColor"), Camera.main.backgroundColor);
        LevelGenerator.Singleton.waterPlaneMaterial.SetColor(Shader.PropertyToID("_BackgroundColor"), Camera.main.backgroundColor);
        Utility.SetCustomFog(LevelGenerator.Singleton.skyboxWaterMaterial, skyBoxFogSettings);
        Utility.SetCustomFog(LevelGenerator.Singleton.waterPlaneMaterial, skyBoxFogSettings);
    }

    /// <summary>
    /// Gives each player body part material the palette's first four colors plus its own current
    /// color, and the world fog, then colors the fog and snow particles from the current preset.
    /// Each body part is expected to be a child whose first child carries a MeshRenderer.
    /// Renderer.material gives that renderer its own material instance.
    /// </summary>
    public static void ColorizePlayer()
    {
        int bodyPartCount = PlayerMaterials.Singleton.playerBodyParts.transform.childCount;

        for (int i = 0; i < bodyPartCount; i++)
        {
            Material mat = PlayerMaterials.Singleton.playerBodyParts.transform.GetChild(i).GetChild(0).gameObject.GetComponent<MeshRenderer>().material;
            // Needs at least four palette colors; with fewer, indexing throws.
            Utility.SetTriplanarColors(mat, mat.color, currentColorScheme[0], currentColorScheme[1], currentColorScheme[2], currentColorScheme[3]);
            Utility.SetCustomFog(mat, WorldManager.currentWorld.FogSettings);
        }
        SetPlayerFogParticles(LevelGenerator.Singleton.CurrentColorPreset.playerFogConstraints);
        SetPlayerSnowParticles(LevelGenerator.Singleton.CurrentColorPreset.playerSnowConstraints);
    }

    /// <summary>
    /// Uses the same selection order as ColorizeClouds, including the background-color option. The
    /// final color becomes the start color of the player fog particle system.
    /// </summary>
    public static void SetPlayerFogParticles(ColorPreset.PlayerFogConstraints playerFogConstraints)
    {
        Color newColor = currentColorScheme[playerFogConstraints.useThisKeycolor];


        if (playerFogConstraints.useBackgroundColor)
        {
            newColor = Camera.main.backgroundColor;

            newColor = Color.HSVToRGB(Utility.ColorToColorHSV(newColor).hue, Utility.ColorToColorHSV(newColor).saturation, playerFogConstraints.valueCalculationCurve.Evaluate(Utility.ColorToColorHSV(newColor).value));


        }
        if (playerFogConstraints.useCustomColor)
        {
            newColor = playerFogConstraints.customColor;
        }
        if (playerFogConstraints.useRandomColorFromColoscheme)
        {
            Color rndCol = GetRandomColorWithinColorScheme(currentColorScheme);
            newColor = Color.HSVToRGB(ColorGenerator.RgbToHsv(rndCol).x, ColorGenerator.RgbToHsv(rndCol).y, ColorGenerator.RgbToHsv(playerFogConstraints.customColor).z);

        }
        if (playerFogConstraints.useRandomColor)
        {
            float newHue = Utility.RandomFloatFromRange(playerFogConstraints.ColorConstraints.hueRange, playerFogConstraints.ColorConstraints.hueLikelyhoodCurve);
            float newSaturation = Utility.RandomFloatFromRange(playerFogConstraints.ColorConstraints.saturationRange, playerFogConstraints.ColorConstraints.saturationLikelyhoodCurve);
            float newValue = Utility.RandomFloatFromRange(playerFogConstraints.ColorConstraints.valueRange, playerFogConstraints.ColorConstraints.valueLikelyhoodCurve);

            newColor = Color.HSVToRGB(newHue, newSaturation, newValue);
        }

        float hue;
        float saturation;
        float value;
        Color.RGBToHSV(newColor, out hue, out saturation, out value);

        if (playerFogConstraints.randomizeSaturation)
        {
            saturation = Utility.RandomFloatFromRange(playerFogConstraints.SaturationRange, playerFogConstraints.saturationLikelyhoodCurve);
        }
        if (playerFogConstraints.randomizeValue)
        {
            value = Utility.RandomFloatFromRange(playerFogConstraints.ValueRange, playerFogConstraints.valueLikelyhoodCurve);
        }
        newColor = Color.HSVToRGB(hue, saturation, value);


        // MainModule is a struct view onto the particle system, so assigning startColor through
        // this local updates the system itself.
        var prtc_fog_main = PlayerParticles.Singleton.playerFogParticles.main;
        prtc_fog_main.startColor = newColor;


    }
    /// <summary>
    /// Makes the same selection as SetPlayerFogParticles, but reads the snow constraints and writes
    /// to the snow particle system.
    /// </summary>
    public static void SetPlayerSnowParticles(ColorPreset.PlayerSnowConstraints playerSnowConstraints)
    {
        Color newColor = currentColorScheme[playerSnowConstraints.useThisKeycolor];


        if (playerSnowConstraints.useBackgroundColor)
        {
            newColor = Camera.main.backgroundColor;

            newColor = Color.HSVToRGB(Utility.ColorToColorHSV(newColor).hue, Utility.ColorToColorHSV(newColor).saturation, playerSnowConstraints.valueCalculationCurve.Evaluate(Utility.ColorToColorHSV(newColor).value));


        }
        if (playerSnowConstraints.useCustomColor)
        {
            newColor = playerSnowConstraints.customColor;
        }
        if (playerSnowConstraints.useRandomColorFromColoscheme)
        {
            Color rndCol = GetRandomColorWithinColorScheme(currentColorScheme);
            newColor = Color.HSVToRGB(ColorGenerator.RgbToHsv(rndCol).x, ColorGenerator.RgbToHsv(rndCol).y, ColorGenerator.RgbToHsv(playerSnowConstraints.customColor).z);

        }
        if (playerSnowConstraints.useRandomColor)
        {
            float newHue = Utility.RandomFloatFromRange(playerSnowConstraints.ColorConstraints.hueRange, playerSnowConstraints.ColorConstraints.hueLikelyhoodCurve);
            float newSaturation = Utility.RandomFloatFromRange(playerSnowConstraints.ColorConstraints.saturationRange, playerSnowConstraints.ColorConstraints.saturationLikelyhoodCurve);
            float newValue = Utility.RandomFloatFromRange(playerSnowConstraints.ColorConstraints.valueRange, playerSnowConstraints.ColorConstraints.valueLikelyhoodCurve);

            newColor = Color.HSVToRGB(newHue, newSaturation, newValue);
        }

        float hue;
        float saturation;
        float value;
        Color.RGBToHSV(newColor, out hue, out saturation, out value);

        if (playerSnowConstraints.randomizeSaturation)
        {
            saturation = Utility.RandomFloatFromRange(playerSnowConstraints.SaturationRange, playerSnowConstraints.saturationLikelyhoodCurve);
        }
        if (playerSnowConstraints.randomizeValue)
        {
            value = Utility.RandomFloatFromRange(playerSnowConstraints.ValueRange, playerSnowConstraints.valueLikelyhoodCurve);
        }
        newColor = Color.HSVToRGB(hue, saturation, value);

        var prtc_snow_main = PlayerParticles.Singleton.playerSnowParticles.main;
        prtc_snow_main.startColor = newColor;


    }

    /// <summary>
    /// Averages the HSV value of the palette colors; for example, values 0.2, 0.6 and 1.0 give 0.6.
    /// An empty list divides zero by zero and returns NaN.
    /// </summary>
    public static float CalculateAverageBrightnessInColorscheme(List<Color> colorScheme)
    {

        float averageBrightness = 0;
        foreach (Color col in colorScheme)
        {
            averageBrightness += Utility.ColorToColorHSV(col).value;
        }
        averageBrightness /= colorScheme.Count;
        return averageBrightness;
    }

    /// <summary>
    /// Blits the texture through the colour material with the first four palette colours, so the
    /// palette needs at least four entries. The render texture has the source's width and height.
    /// </summary>
    public static RenderTexture ColorizeTexture(Texture2D originalTexture, bool isTopTexture)
    {
        // A new render texture with a 16-bit depth buffer is created on every call.
        RenderTexture rTex = new RenderTexture(originalTexture.width, originalTexture.height, 16);

        float tintStrength = 0;

        // Top textures take the obstacle material's _TintStrengthTop and all others take its
        // _TintStrength. Either value is passed to the colour material as _TintStrength.
        if (isTopTexture)
        {
            tintStrength = LevelGenerator.Singleton.obstacleMaterial.GetFloat("_TintStrengthTop");
        }
        if (!isTopTexture)
        {
            tintStrength = LevelGenerator.Singleton.obstacleMaterial.GetFloat("_TintStrength");

        }
        Material render_displace = LevelGenerator.Singleton.colorDispMaterial;
        render_displace.SetColor("_KeyColor01", ColorGenerator.currentColorScheme[0]);
        render_displace.SetColor("_KeyColor02", ColorGenerator.currentColorScheme[1]);
        render_displace.SetColor("_KeyColor03", ColorGenerator.currentColorScheme[2]);
        render_displace.SetColor("_KeyColor04", ColorGenerator.currentColorScheme[3]);

        render_displace.SetFloat("_TintStrength", tintStrength);

        Graphics.Blit(originalTexture, rTex, render_displace);

        // Repeat wrapping lets the result tile like an ordinary texture.
        rTex.wrapMode = TextureWrapMode.Repeat;

        return rTex;
    }

    /// <summary>
    /// Sets the UI text material, every listed combo style's starting color and the combo text base
    /// color to white.
    /// </summary>
    public static void ColorizeUI()
    {
        Color textColor = Color.white;
        Color bgCol = Camera.main.backgroundColor;

        float hue;
        float saturation;
        float value;
        Color.RGBToHSV(bgCol, out hue, out saturation, out value);

        LevelGenerator.Singleton.uiTextMaterial.color = textColor;
        UIManager.Singleton.stylesLibrary.multiplyer2x.startingColor = textColor;
        UIManager.Singleton.stylesLibrary.multiplyer3x.startingColor = textColor;
        UIManager.Singleton.stylesLibrary.multiplyer4x.startingColor = textColor;
        UIManager.Singleton.stylesLibrary.hollyShit.startingColor = textColor;
        UIManager.Singleton.stylesLibrary.awesome.startingColor = textColor;
        UIManager.Singleton.stylesLibrary.godLike.startingColor = textColor;

        UIManager.Singleton.comboTextOriginalColor = textColor;

    }

    /// <summary>
    /// UI panels default to fully transparent white. Only on a bright, washed-out background (value
    /// at least 0.9, saturation at most 0.5) do they become an opaque dark tint of the same hue.
    /// For example, saturation 0.2 and value 0.95 become saturation 0.3 and value 0.35.
    /// </summary>
    public static void ColorizeUIBackgrounds()
    {
        Color UIBgColor = Color.white;
        UIBgColor.a = 0;

        Color bgCol = Camera.main.backgroundColor;

        float hue;
        float saturation;
        float value;
        Color.RGBToHSV(bgCol, out hue, out saturation, out value);


        if (value >= 0.9 && saturation <= 0.5)
        {
            UIBgColor = Color.HSVToRGB(hue, saturation + 0.1f, 0.35f);


        }

        LevelGenerator.Singleton.uiBackgroundMaterial.color = UIBgColor;
    }

    /// <summary>
    /// Packs Color.RGBToHSV into a Vector3 with x as hue, y as saturation and z as value; the blend
    /// branches above use it.
    /// </summary>
    private static Vector3 RgbToHsv(Color color)
    {
        float hue;
        float saturation;
        float value;

        Color.RGBToHSV(color, out hue, out saturation, out value);
        return new Vector3(hue, saturation, value);
    }

    /// <summary>
    /// Logs each color's HSV triple to the console.
    /// </summary>
    private static void PrintKeyColorsHSV(List<Color> keyColorList)
    {
        foreach (Color col in keyColorList)
        {
            Debug.Log(RgbToHsv(col));
        }
    }
}
