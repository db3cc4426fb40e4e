/*
 * Holds designer-tuned settings, as serialized data with no behavior of its own, for randomly
 * generating a color scheme and for picking colors and values for the directional light, ambient
 * light, fog, background, clouds and two player particle effects. The keyColorConstraints array
 * describes how each scheme color is drawn in HSV. Each element section refers back into that
 * scheme through a key color index, or swaps in a custom color, a random scheme color or a freshly
 * randomized color. Many sections then allow saturation and value to be re-rolled. Ranges are
 * Vector2 pairs, each with an AnimationCurve that shapes how likely values inside the range are.
 */
using System;
using UnityEngine;


/// <summary>
/// Unity serializes these public fields by name, so renaming one, even just its case, drops the
/// values already saved in scenes and prefabs unless the old name is kept with
/// FormerlySerializedAs. Field initializers only give the starting values of a newly added
/// component.
/// </summary>
public class ColorPreset : MonoBehaviour
{
	
	// Colorconstraints for the generation of color schemes
	[Header("Colorescheme")]
	public ColorConstraints[] keyColorConstraints = new ColorConstraints[4];

	/// <summary>
	/// Picks a color source, can override saturation and value, and adds intensity settings that no
	/// other section has.
	/// </summary>
	[Header("Directional Light")]
	public DirectionalLightConstraints directionalLightConstraints = new DirectionalLightConstraints();

	/// <summary>
	/// Uses the same source and override pattern as the directional light, but has no intensity
	/// fields.
	/// </summary>
	[Header("Ambient Light")]
	public AmbientLightConstraints ambientLightConstraints = new AmbientLightConstraints();

	/// <summary>
	/// Uses the shared color pattern and adds three sampled ranges: intensity, opacity and
	/// distance.
	/// </summary>
	[Header("Fog")]
	public FogConstraints fogConstraints = new FogConstraints();


	/// <summary>
	/// Has no color source of its own and only holds a brightness offset relative to the fog.
	/// </summary>
	[Header("Background Color")]
	public BackgroundColorSettings backgroundColorSettings = new BackgroundColorSettings();

	/// <summary>
	/// The cloud section is the only one with useBackgroundColor on by default.
	/// </summary>
	[Header("Cloud Color")]
	public CloudColorConstraints cloudColorConstraints = new CloudColorConstraints();


	/// <summary>
	/// Has the same field set as the snow section. Keeping them as separate classes lets fog and
	/// snow particles be tuned independently.
	/// </summary>
	[Header("Player Fog Particles")]
	public PlayerFogConstraints playerFogConstraints = new PlayerFogConstraints();

	[Header("Player Snow Particles")]
	public PlayerSnowConstraints playerSnowConstraints = new PlayerSnowConstraints();

	/// <summary>
	/// Three HSV channels, each given as an allowed range plus a likelihood curve. It is used for
	/// the scheme's key colors and again inside every section that can roll its own random color.
	/// </summary>
	[Serializable]
	public class ColorConstraints
	{
		/// <summary>
		/// Unity's HSV helpers take hue in 0 to 1, where 0 and 1 are both red. The default (0, 1)
		/// therefore allows every hue.
		/// </summary>
		[Header("Hue")] [Tooltip("Range of Hues that can be generated")]
		public Vector2 hueRange = new Vector2(0f, 1f);

		/// <summary>
		/// AnimationCurve.Linear(0, 0, 1, 1) is a straight ramp: y is 0 at x = 0 and 1 at x = 1.
		/// Every likelihood curve in this class defaults to it.
		/// </summary>
		[Tooltip("How likely are certain Saturation values (Y-Axis)?")]
		public AnimationCurve hueLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1); 

		/// <summary>
		/// Saturation 0 gives grey and 1 gives the fully saturated hue.
		/// </summary>
		[Header("Saturation")] [Tooltip("Range of Saturations that can be generated")]
		public Vector2 saturationRange = new Vector2(0f, 1f);

		[Tooltip("How likely are certain Saturation values (Y-Axis)?")]
		public AnimationCurve saturationLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
		
		/// <summary>
		/// Value 0 is black whatever the hue and saturation.
		/// </summary>
		[Header("Value")] [Tooltip("Range of Values that can be generated")]
		public Vector2 valueRange = new Vector2(0f, 1f);

		[Tooltip("How likely are certain Saturation values (Y-Axis)?")]
		public AnimationCurve valueLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1); 
	}
	
	/// <summary>
	/// Among the sections, only this one has intensity fields.
	/// </summary>
	[Serializable]
	public class DirectionalLightConstraints
	{
		/// <summary>
		/// randomIntensity and intensityBasedOnWorldBrightness are separate bools, so nothing here
		/// stops both from being set.
		/// </summary>
		[Tooltip("Use a random Intensity")]
		public bool randomIntensity;
		[Tooltip("Calculate the intensity based on the colorscheme's average brightness")]
		public bool intensityBasedOnWorldBrightness;
		/// <summary>
		/// The default range of 0.5 to 1.5 is centered on 1, which is also the default of
		/// customIntensity.
		/// </summary>
		[Tooltip("If Random Intensity is checked, what's the Range in which the Intensity is randomized?")]
		public Vector2 intensityRange = new Vector2(0.5f, 1.5f);
		[Tooltip("If Random Intensity is checked, how likely are certain Intensity values (Y-Axis)?")]
		public AnimationCurve intensityLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
		
		
		/// <summary>
		/// The slider limits the index to 0–3, the slots of the default four-entry
		/// keyColorConstraints array. The default is slot 0.
		/// </summary>
		[Header("Color")]
		[Tooltip("Which keycolor from the colorscheme should be used for the directional light?")]
		[Range(0,3)]
		public int useThisKeycolor;
		
		/// <summary>
		/// The color-source flags are independent bools and all default to false, so by default
		/// only the key color index selects a color.
		/// </summary>
		[Tooltip("Use a custom Color instead of a color from the colorscheme")]
		public bool useCustomColor;
		[Tooltip("Use a random color from the colorscheme instead of a keyColor or customColor")]
		public bool useRandomColorFromColoscheme;
		/// <summary>
		/// White is the default, so turning on useCustomColor without choosing a color gives
		/// untinted light.
		/// </summary>
		[Tooltip("If useCustomColor is checked, which custom Color should be used?")]
		public Color customColor = Color.white; // Custom color for the directional light


		
		[Tooltip("Use a random color, using the Constraints for randomized colors")]
		[Header("Random Color")]
		public bool useRandomColor;
		
		/// <summary>
		/// The field has the same name as its type, which C# allows.
		/// </summary>
		[Header("Constraints for randomized colors")]
		[Tooltip("Constraints for the random color, if one is used")]
		public ColorConstraints ColorConstraints;
		
		/// <summary>
		/// Judging by the header and tooltips, these re-roll only saturation and value of whichever
		/// color was chosen, and keep its hue.
		/// </summary>
		[Header("Overwrite with randomized Saturation and/or Value")]
		[Tooltip("Should the Saturation of the used Color be randomized?")]
		public bool randomizeSaturation;
		[Tooltip("What's the Range in which the Saturation is randomized?")]
		public Vector2 SaturationRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Saturation values (Y-Axis)?")]
		public AnimationCurve saturationLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
		[Tooltip("Should the Value of the used Color be randomized?")]
		public bool randomizeValue;
		[Tooltip("What's the Range in which the Value is randomized?")]
		public Vector2 ValueRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Values (Y-Axis)?")]
		public AnimationCurve valueLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);



		/// <summary>
		/// Range limits only the inspector slider to 0–3. A script can still assign values outside
		/// it.
		/// </summary>
		[Header("Intensity")]
		[Range(0f, 3f)] [Tooltip("Set a fixed intensity for the Directional Light")]
		public float customIntensity = 1f;
	}
	
		
	/// <summary>
	/// Has the same source and override fields as the other sections, in the same order, with no
	/// extras.
	/// </summary>
	[Serializable]
	public class AmbientLightConstraints
	{
		[Tooltip("Which keycolor from the colorscheme should be used for the ambient light?")]
		[Range(0,3)]
		public int useThisKeycolor;
		
		[Tooltip("Use a custom Color instead of a color from the colorscheme")]
		public bool useCustomColor;
		[Tooltip("Use a random color from the colorscheme instead of a keyColor or customColor")]
		public bool useRandomColorFromColoscheme;
		[Tooltip("If useCustomColor is checked, which custom Color should be used?")]
		public Color customColor = Color.white;


		
		[Tooltip("Use a random color, using the Constraints for randomized colors")]
		[Header("Random Color")]
		public bool useRandomColor;
		
		[Header("Constraints for randomized colors")]
		[Tooltip("Constraints for the random color, if one is used")]
		public ColorConstraints ColorConstraints;
		
		[Header("Overwrite with randomized Saturation and/or Value")]
		[Tooltip("Should the Saturation of the used Color be randomized?")]
		public bool randomizeSaturation;
		[Tooltip("What's the Range in which the Saturation is randomized?")]
		public Vector2 SaturationRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Saturation values (Y-Axis)?")]
		public AnimationCurve saturationLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
		[Tooltip("Should the Value of the used Color be randomized?")]
		public bool randomizeValue;
		[Tooltip("What's the Range in which the Value is randomized?")]
		public Vector2 ValueRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Values (Y-Axis)?")]
		public AnimationCurve valueLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
	}

	/// <summary>
	/// The intensity, opacity and distance ranges below are each paired with a likelihood curve,
	/// like the HSV channels.
	/// </summary>
	[Serializable]
	public class FogConstraints
	{
		[Header("Fog Color")]
		[Tooltip("Which keycolor from the colorscheme should be used for the fog?")]
		[Range(0,3)]
		public int useThisKeycolor;
		
		[Tooltip("Use a custom Color instead of a color from the colorscheme")]
		public bool useCustomColor;
		[Tooltip("Use a random color from the colorscheme instead of a keyColor or customColor")]
		public bool useRandomColorFromColoscheme;
		[Tooltip("If useCustomColor is checked, which custom Color should be used?")]
		public Color customColor = Color.white;


		
		[Tooltip("Use a random color, using the Constraints for randomized colors")]
		[Header("Random Color")]
		public bool useRandomColor;
		
		[Header("Constraints for randomized colors")]
		[Tooltip("Constraints for the random color, if one is used")]
		public ColorConstraints ColorConstraints;
		
		[Header("Overwrite with randomized Saturation and/or Value")]
		[Tooltip("Should the Saturation of the used Color be randomized?")]
		public bool randomizeSaturation;
		[Tooltip("What's the Range in which the Saturation is randomized?")]
		public Vector2 SaturationRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Saturation values (Y-Axis)?")]
		public AnimationCurve saturationLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
		[Tooltip("Should the Value of the used Color be randomized?")]
		public bool randomizeValue;
		[Tooltip("What's the Range in which the Value is randomized?")]
		public Vector2 ValueRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Values (Y-Axis)?")]
		public AnimationCurve valueLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
		
		
		/// <summary>
		/// The default range is 1 to 4, so unlike the other ranges here, the fog intensity never
		/// drops below 1 by default.
		/// </summary>
		[Header("Fog Intensity")]
		[Tooltip("Range of Intensities the fog can have")]
		public Vector2 fogInstensityRange = new Vector2(1f, 4f);
		[Tooltip("How likely are certain Fog Intensities (Y-Axis)?")]
		public AnimationCurve fogIntensityLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
		
		/// <summary>
		/// The 0.35 split in the tooltip lies inside the default 0–1 range. The opacity range
		/// decides whether one or both fog modes can occur.
		/// </summary>
		[Header("Fog Opacity")]
		[Tooltip("Range of Opacities the fog can have, value under 0.35 results in lerped fog, and greater than 0.35 an additiv fog.")]
		public Vector2 fogOpacityRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Fog Opacities (Y-Axis)?")]
		public AnimationCurve fogOpacityLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
		
		/// <summary>
		/// The default of 0 to 1 looks like a normalized span rather than world units.
		/// </summary>
		[Header("Fog Distance")]
		[Tooltip("Range of Distances the fog can have")]
		public Vector2 fogDistanceRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Fog Distances (Y-Axis)?")]
		public AnimationCurve fogDistanceLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);


	}
	/// <summary>
	/// Has a single field: an offset on the fog's V channel.
	/// </summary>
	[Serializable]
	public class BackgroundColorSettings
	{
		/// <summary>
		/// For example, (-0.2, 0.1) lets the background come out up to 0.2 darker or 0.1 brighter
		/// in value than the fog. The default (0, 0) allows no offset.
		/// </summary>
		[Header("How much brighter / darker can the background be than the fog:")]
		[Tooltip("At (x = 0, y = 0) the background is the same color as the fog. Values < 0 means darker than fog, Values > 0 means brighter fog.")]
		public Vector2 valueDeviationRange = new Vector2(0, 0); // Whats the randomal rang for the background brightness (V value)
	}
	
	// Randomization constraints for the cloud color

	[Serializable]
	public class CloudColorConstraints
	{
		/// <summary>
		/// The index is limited to slots 0–3, as in the other sections.
		/// </summary>
		[Tooltip("Which keycolor from the colorscheme should be used for the clouds?")]
		[Range(0,3)]
		public int useThisKeycolor;
		
		/// <summary>
		/// The curve has no initializer, so Unity serializes it starting as an empty curve. The x
		/// axis is the background value and y is the cloud value. A curve through (0.5, 0.3) would
		/// turn a background value of 0.5 into a cloud value of 0.3.
		/// </summary>
		[Tooltip("This curve is used to derive the cloudColor Value from the backgroundColor Value." +
	             "Linear Curve means CloudColor = BackgroundColor")]
		public AnimationCurve valueCalculationCurve; 

		[Tooltip("Use a custom Color instead of a color from the colorscheme")]
		public bool useCustomColor;
		[Tooltip("Use a random color from the colorscheme instead of a keyColor or customColor")]
		public bool useRandomColorFromColoscheme;
		[Tooltip("If useCustomColor is checked, which custom Color should be used?")]
		public Color customColor = Color.white;


		
		[Tooltip("Use a random color, using the Constraints for randomized colors")]
		[Header("Random Color")]
		public bool useRandomColor;
		
		[Header("Constraints for randomized colors")]
		[Tooltip("Constraints for the random color, if one is used")]
		public ColorConstraints ColorConstraints;
		
		[Header("Overwrite with randomized Saturation and/or Value")]
		[Tooltip("Should the Saturation of the used Color be randomized?")]
		public bool randomizeSaturation;
		[Tooltip("What's the Range in which the Saturation is randomized?")]
		public Vector2 SaturationRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Saturation values (Y-Axis)?")]
		public AnimationCurve saturationLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
		[Tooltip("Should the Value of the used Color be randomized?")]
		public bool randomizeValue;
		[Tooltip("What's the Range in which the Value is randomized?")]
		public Vector2 ValueRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Values (Y-Axis)?")]
		public AnimationCurve valueLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);

		/// <summary>
		/// This flag defaults to true here but false in both particle sections. It sits at the end
		/// of this class, and near the top in the particle classes.
		/// </summary>
		[Tooltip("Use the color of the Camera-Background for the clouds")]
		public bool useBackgroundColor = true;
		
	}
	
	/// <summary>
	/// Has the same fields as the cloud section, including the value curve for deriving color from
	/// the background.
	/// </summary>
	[Serializable]
	public class PlayerFogConstraints
	{
		[Tooltip("Which keycolor from the colorscheme should be used for the particles?")]
		[Range(0,3)]
		public int useThisKeycolor;
		
		/// <summary>
		/// Defaults to false, so the particles start from the key color index rather than the
		/// background color.
		/// </summary>
		[Tooltip("Use the color of the Camera-Background for the particles")]
		public bool useBackgroundColor;
		
		/// <summary>
		/// Works like the cloud curve: x is the background value and y is the particle value. It
		/// also has no initializer.
		/// </summary>
		[Tooltip("This curve is used to derive the particleColor Value from the backgroundColor Value." +
		         "Linear Curve means particleColor = BackgroundColor")]
		public AnimationCurve valueCalculationCurve; 

		[Tooltip("Use a custom Color instead of a color from the colorscheme")]
		public bool useCustomColor;
		[Tooltip("Use a random color from the colorscheme instead of a keyColor or customColor")]
		public bool useRandomColorFromColoscheme;
		[Tooltip("If useCustomColor is checked, which custom Color should be used?")]
		public Color customColor = Color.white;


		
		[Tooltip("Use a random color, using the Constraints for randomized colors")]
		[Header("Random Color")]
		public bool useRandomColor;
		
		[Header("Constraints for randomized colors")]
		[Tooltip("Constraints for the random color, if one is used")]
		public ColorConstraints ColorConstraints;
		
		[Header("Overwrite with randomized Saturation and/or Value")]
		[Tooltip("Should the Saturation of the used Color be randomized?")]
		public bool randomizeSaturation;
		[Tooltip("What's the Range in which the Saturation is randomized?")]
		public Vector2 SaturationRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Saturation values (Y-Axis)?")]
		public AnimationCurve saturationLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
		[Tooltip("Should the Value of the used Color be randomized?")]
		public bool randomizeValue;
		[Tooltip("What's the Range in which the Value is randomized?")]
		public Vector2 ValueRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Values (Y-Axis)?")]
		public AnimationCurve valueLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);

	}

	/// <summary>
	/// Has a field-for-field copy of PlayerFogConstraints. Changing one class does not change the
	/// other.
	/// </summary>
	[Serializable]
	public class PlayerSnowConstraints
	{
		[Tooltip("Which keycolor from the colorscheme should be used for the particles?")]
		[Range(0,3)]
		public int useThisKeycolor;
		
		/// <summary>
		/// Defaults to false, like the fog particles and unlike the clouds.
		/// </summary>
		[Tooltip("Use the color of the Camera-Background for the particles")]
		public bool useBackgroundColor;
		
		/// <summary>
		/// x is the background value and y is the snow particle value. An identity curve keeps them
		/// equal.
		/// </summary>
		[Tooltip("This curve is used to derive the particleColor Value from the backgroundColor Value." +
		         "Linear Curve means particleColor = BackgroundColor")]
		public AnimationCurve valueCalculationCurve; 

		[Tooltip("Use a custom Color instead of a color from the colorscheme")]
		public bool useCustomColor;
		[Tooltip("Use a random color from the colorscheme instead of a keyColor or customColor")]
		public bool useRandomColorFromColoscheme;
		[Tooltip("If useCustomColor is checked, which custom Color should be used?")]
		public Color customColor = Color.white;


		
		[Tooltip("Use a random color, using the Constraints for randomized colors")]
		[Header("Random Color")]
		public bool useRandomColor;
		
		[Header("Constraints for randomized colors")]
		[Tooltip("Constraints for the random color, if one is used")]
		public ColorConstraints ColorConstraints;
		
		[Header("Overwrite with randomized Saturation and/or Value")]
		[Tooltip("Should the Saturation of the used Color be randomized?")]
		public bool randomizeSaturation;
		[Tooltip("What's the Range in which the Saturation is randomized?")]
		public Vector2 SaturationRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Saturation values (Y-Axis)?")]
		public AnimationCurve saturationLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);
		[Tooltip("Should the Value of the used Color be randomized?")]
		public bool randomizeValue;
		[Tooltip("What's the Range in which the Value is randomized?")]
		public Vector2 ValueRange = new Vector2(0f, 1f);
		[Tooltip("How likely are certain Values (Y-Axis)?")]
		public AnimationCurve valueLikelyhoodCurve = AnimationCurve.Linear(0, 0, 1, 1);

	}

}
