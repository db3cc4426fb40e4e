/*
 * UIManager is a singleton MonoBehaviour that drives the in-run HUD. Each frame Update reads
 * LocalGameManager, ScoreManager and PlayerProximeter to show, place and resize the combo score,
 * grant praises and react to multiplier changes. Transient texts and images are prefabs
 * instantiated as children of this object and animated by coroutines. A child's name doubles as a
 * key: the oneAtATime spawn paths and the praise bonuses look that name up with transform.Find
 * before acting. The settings structs hold per-effect parameters that the StructToSpawn overloads
 * unpack into the matching coroutine, and most coroutines advance their timers only while the
 * player state is Completed or Flying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// All coroutines are started on this component, so they stop if its GameObject is destroyed or
/// deactivated.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Chooses how praises are drawn: ImageBase routes them through CallAPraisImage, and TextBase
    /// routes them through CallAPraisText, which writes the style's name as text. TextBase also
    /// makes ManageMultiplyeyr write "2x", "3x" or "4x" into multiplyerUI.
    /// </summary>
    public enum TypeOfUIAssets
    {
        ImageBase,
        TextBase
    }

    /// <summary>
    /// Set by the first instance to run Awake; any later instance destroys its own GameObject
    /// instead.
    /// </summary>
    private static UIManager singleton;

    /// <summary>
    /// Awake maps this to the canvas render mode, and the positioning code branches on it. Overlay
    /// works in screen pixels from the main camera. Camera space uses canvas-camera viewport
    /// coordinates scaled by the canvas size.
    /// </summary>
    public enum CanvasSpace
    {
        screenSpaceOverlay,
        screenSpaceCamera
    }


    /// <summary>
    /// Null until some instance has run Awake, so other scripts reading it earlier get null.
    /// </summary>
    public static UIManager Singleton { get { return singleton; } }

    /// <summary>
    /// currentScore is written by UpdateCurrentScore, which also toggles its first child, so the
    /// object needs at least one child.
    /// </summary>
    [Header("References")]
    

    [Tooltip("Assign a Text object to carry the current score during a run.")]
    public Text currentScore;

    /// <summary>
    /// Awake sets its renderMode and caches its RectTransform, whose sizeDelta maps viewport
    /// positions onto the canvas in camera-space mode.
    /// </summary>
    [Tooltip("Refrence to the Canvas")]
    public Canvas UICanvas;

    /// <summary>
    /// Every text spawner instantiates this and reads a Text component from its root. The
    /// screen-space spawnText with displacement also tints an Image on the first child, if the
    /// prefab has children.
    /// </summary>
    [Tooltip("Reference to a GameObject with a text Componinet attached.")]
    public GameObject textPrefab;


    /// <summary>
    /// Target of the "+N" flyer started by CommitComboScore.
    /// </summary>
    [SerializeField]
    public Text scoreThisRunUI;

    /// <summary>
    /// The live combo score, hidden while ScoreThisCombo is 0. Its position anchors the image
    /// praises, the multiplier flyers and the death split, and changeTextColor stops early when it
    /// is inactive.
    /// </summary>
    [SerializeField]
    public Text scoreThisComboUI;

    /// <summary>
    /// Shown by ManageMultiplyeyr when showPermanentMultiplyer is set and the multiplier is above
    /// 1, and hidden whenever the multiplier drops to 1 or below.
    /// </summary>
    [SerializeField]
    public Text multiplyerUI;

    /// <summary>
    /// Besides Awake, ManageComboCounterPosition, ManageMultiplyeyr and CommitComboScore read this
    /// field to pick their position math.
    /// </summary>
    [Header("Combo Counter Position Paramter")]

    [SerializeField]
    [Tooltip("Determines if the the Elements are Overlay or World Space. Sets everything automatic depending on the choice.")]
    public CanvasSpace canvasSpace;

    /// <summary>
    /// In overlay mode each component is a fraction of the main camera's pixel size: (0.05, 0.1) on
    /// 1920x1080 shifts the text by (96, 108) pixels. In camera-space mode it is added as raw
    /// canvas units.
    /// </summary>
    [SerializeField]
    [Tooltip("This Paramter determines the postion of the combo text, relativ to the screen position of the player. X is the offset in x axis and Y offset in Y axis")]
    Vector2 comboOffsetRelativToPlayer;


    /// <summary>
    /// x is the font size when the smoothed factor is 0 and y when it is 1. Mathf.Lerp clamps its t
    /// to 0..1, so a scoreAmount above 1 stays at y.
    /// </summary>
    [Header("Combo Text Size Parameter: ")]
    
    [SerializeField]
    Vector2 comboTextSizeRange;

    /// <summary>
    /// Each frame the factor moves 1/this of the remaining gap, so 4 closes a quarter per frame. A
    /// value of 1 jumps at once, and 0 gives an infinite t that Lerp clamps to a jump as well.
    /// </summary>
    [SerializeField]
    [Tooltip("Use this factor to smoothen the change in Size.")]
    float comboTextSizeChangeSmoothFactor;

    /// <summary>
    /// Once the gap to the target is below this value, the factor is set to the target instead of
    /// easing further, so the easing comes to an end.
    /// </summary>
    [SerializeField]
    [Tooltip("Use a small number here, it determines at which deviation should the size just be setted to the target size.")]
    float comboTextSizeChangeThreshhold;
    /// <summary>
    /// Smoothed copy of ScoreManager.scoreAmount, carried across frames by ManageComboScoreSize.
    /// </summary>
    float currentComboSizeChangeLerpFactor;


    /// <summary>
    /// Restored by ManageScoreUI each time the combo text is shown or hidden, which undoes color
    /// tweens from earlier multiplier changes.
    /// </summary>
    [Header("Color")]
    [SerializeField]
    public Color comboTextOriginalColor;

    /// <summary>
    /// Read both by ManagePraises and by ManageMultiplyeyr's text write.
    /// </summary>
    [Header("Praises")]
    [SerializeField]
    [Tooltip("Determines if the Praises are based on Image or Text.")]
    TypeOfUIAssets praisesTyp;

    /// <summary>
    /// Text praises only: it appends a line "+bonus" to the shown text. That line is part of the
    /// child's name and so of the key that blocks repeats.
    /// </summary>
    [SerializeField]
    [Tooltip("Determines if the bonouse given to a praise is also show.")]
    bool showBonous;

    /// <summary>
    /// Replaces the style's startingColor with a color from the current world's scheme. The end
    /// color is then derived from it with alpha 0 either way.
    /// </summary>
    [SerializeField]
    [Tooltip("gives a random color from the color scheme.")]
    bool praisesRandomColor;

    /// <summary>
    /// Delay given to the first praise granted in a frame; each further praise in the same frame
    /// adds delayBetweenPraises. With 0.2 and 0.3, three praises in one frame start after 0.2, 0.5
    /// and 0.8.
    /// </summary>
    [SerializeField]
    [Tooltip("How long should the Ui manager wait to relay the first prais.")]
    public float firstDelay;

    [SerializeField]
    [Tooltip("Delay time between the prasies.")]
    float delayBetweenPraises;

    /// <summary>
    /// Consumed round-robin by IterateThroughDirectionsArray, one entry per praise call. It must
    /// hold at least one entry, since element 0 is read after a wrap.
    /// </summary>
    [SerializeField]
    [Tooltip("In order the praises go in different direction, listed in this list.")]
    Vector2[] praisesDirection;
    /// <summary>
    /// Next index to read from praisesDirection, shared by text and image praises so they alternate
    /// through one sequence.
    /// </summary>
    int currentIndexOfDirectionArray;


    /// <summary>
    /// Templates for every spawned effect. Callers copy a struct out before editing it, so their
    /// changes stay out of the library, but AnimationCurve and GameObject fields are references
    /// shared with it.
    /// </summary>
    [Header("Styles")]
    public textsStylesStructs stylesLibrary;


    [Header("Multiplyer")]
    public Color[] multiplyerColors;
    /// <summary>
    /// When the multiplier rises, tweens the combo text toward the startingColor of the matching
    /// multiplier style.
    /// </summary>
    public bool changeComboScoreColor;
    /// <summary>
    /// Duration for both tweens started on a multiplier change, the one on the combo text and the
    /// one on multiplyerUI.
    /// </summary>
    public float colorChangeDuration;
    /// <summary>
    /// Selects between a flyer into the fixed multiplyerUI label and a fading flyer. It also lets
    /// finished "2x", "3x" and "4x" spawns call SetMultiplyer on the image-based multiplier.
    /// </summary>
    public bool showPermanentMultiplyer;
   
    /// <summary>
    /// Cached in Awake from UICanvas and used for the viewport-to-canvas mapping.
    /// </summary>
    private RectTransform UIRectTransform;
    private RectTransform scoreThisComboUIRectTransform;
    /// <summary>
    /// Component on this same GameObject, used only in the showPermanentMultiplyer paths.
    /// </summary>
    private UIMultiplyerImageBased multiplyerUIImageBase;


    #region SerializedDataTypes
    /// <summary>
    /// Praise image anchored on the combo text. spawnImage reads only the x of
    /// beginingBasedOnPlayerPos and then moves the image by timer times speed along the direction.
    /// </summary>
    [System.Serializable]
    public struct spawnImageSettingsPlayerSpace
    {
        [Tooltip("The Text which should be displayed.")]
        public string nameOfTheImage;

        [Tooltip("The game object with the image on it. which should be displayed.")]
        public GameObject image;

        [Tooltip("How Long should the animation take.")]
        public float transitionDuration;

        [Tooltip("The first delay before the animation starts.")]
        public float transitionDely;

        /// <summary>
        /// spawnImage uses only x, scaled by the main camera's pixel width; the y it uses is half
        /// the pixel height, whatever is stored here.
        /// </summary>
        [Tooltip("This value is an offset in screen space based on the player.")]
        public Vector2 beginingBasedOnPlayerPos;

        /// <summary>
        /// Multiplied by movementSpeed and the elapsed timer: speed 200 with (0, 1) places the
        /// image 100 units up after 0.5 seconds. CallAPraisImage overwrites this from
        /// praisesDirection.
        /// </summary>
        [Tooltip("As Vector 2 the direction of the movement")]
        public Vector2 DirectionWhichItshouldMoveTo;

        /// <summary>
        /// Zero turns off the per-frame placement, so the image stays where it was first put.
        /// </summary>
        [Tooltip("How fast should the text move.")]
        public float movementSpeed;


        [Tooltip("The Beging and end color of the text.")]
        public Color startingColor;

        /// <summary>
        /// CallAPraisImage overwrites this with startingColor at alpha 0, so praises fade out.
        /// </summary>
        [Tooltip("The Beging and end color of the text.")]
        public Color endColor;

        [Tooltip("The transition curve between the two colors.")]
        public AnimationCurve colorChangeAnimationCurve;


        /// <summary>
        /// Applied as the RectTransform localScale. When it equals endSize, no scale animation
        /// runs.
        /// </summary>
        [Tooltip("the beging and end size of the text.")]
        public Vector2 beginingSize;

        [Tooltip("the beging and end size of the text.")]
        public Vector2 endSize;

        [Tooltip("The transition curve between the two sizes.")]
        public AnimationCurve sizeChangeAnimationCurve;


        /// <summary>
        /// Degrees around the z axis, applied through Quaternion.Euler.
        /// </summary>
        [Tooltip("The begining rotation of the text.")]
        public float beginingRotation;

        [Tooltip("The end rotation of the image.")]
        public float endRotation;

        [Tooltip("The transition curve between the two rotations.")]
        public AnimationCurve rotationChangeAnimationCurve;
    }

    /// <summary>
    /// Image flyer between two absolute positions, with an optional sideways swing.
    /// ManageMultiplyeyr fills in both positions before spawning.
    /// </summary>
    [System.Serializable]
    public struct spawnImageSettingsScreenSpace
    {
        [Tooltip("The Text which should be displayed.")]
        public string nameOfTheImage;

        [Tooltip("The game object with the image on it. which should be displayed.")]
        public GameObject image;

        [Tooltip("How Long should the animation take.")]
        public float transitionDuration;

        [Tooltip("The first delay before the animation starts.")]
        public float transitionDely;

        /// <summary>
        /// In the non-permanent overlay path the library value is added to the player's screen
        /// position, so it acts as an offset there.
        /// </summary>
        [Tooltip("Begning and End position on screen")]
        public Vector2 beginingPositionOnScreen;
        [Tooltip("Begning and End position on screen")]
        public Vector2 endPositionOnScreen;

        [Tooltip("The transition curve between the two Postions.")]
        public AnimationCurve poisitonChangeAnimationCureve;


        /// <summary>
        /// Offset along the cross product of the movement direction and +z. A rightward move
        /// (1,0,0) gives (0,-1,0), so a positive curve value pushes the image down. Zero switches
        /// the swing off.
        /// </summary>
        [Tooltip("The maximum value of an orthogonal displacement between bening and end position. ")]
        public float maxOrthogonaleDisplacement; 

        [Tooltip("Relativ to the maximum Orthogonale displacement, how should the text move.")]
        public AnimationCurve maxOrthogonaleDisplacementAnimationCurve;


        [Tooltip("The Beging and end color of the text.")]
        public Color startingColor;

        [Tooltip("The Beging and end color of the text.")]
        public Color endColor;

        [Tooltip("The transition curve between the two colors.")]
        public AnimationCurve colorChangeAnimationCurve;


        [Tooltip("the beging and end size of the text.")]
        public Vector2 beginingSize;

        [Tooltip("the beging and end size of the text.")]
        public Vector2 endSize;

        [Tooltip("The transition curve between the two sizes.")]
        public AnimationCurve sizeChangeAnimationCurve;


        [Tooltip("The begining rotation of the text.")]
        public float beginingRotation;

        [Tooltip("The end rotation of the image.")]
        public float endRotation;

        [Tooltip("The transition curve between the two rotations.")]
        public AnimationCurve rotationChangeAnimationCurve;

    }

    /// <summary>
    /// Praise text that follows the player. Its position is recomputed each frame from the player's
    /// screen position plus the offset and the travel so far.
    /// </summary>
    [System.Serializable]
    public struct spawnTextSettingsPlayerSpace
    {
        [Tooltip("The Text which should be displayed.")]
        public string whatToWrite;

        [Tooltip("How Long should the animation take.")]
        public float transitionDuration;

        /// <summary>
        /// CallAPraisText overwrites this with the delay computed in ManagePraises.
        /// </summary>
        [Tooltip("The first delay before the animation starts.")]
        public float transitionDely;

        /// <summary>
        /// Added as raw pixels to the player's screen position, unlike the image variant, which
        /// scales x by the screen width.
        /// </summary>
        [Tooltip("This value is an offset in screen space based on the player.")]
        public Vector2 beginingBasedOnPlayerPos;

        [Tooltip("As Vector 2 the direction of the movement")]
        public Vector2 DirectionWhichItshouldMoveTo;

        [Tooltip("How fast should the text move.")]
        public float movementSpeed;

        [Tooltip("The Beging and end color of the text.")]
        public Color startingColor;

        [Tooltip("The Beging and end color of the text.")]
        public Color endColor;

        [Tooltip("The transition curve between the two colors.")]
        public AnimationCurve colorChangeAnimationCurve;


        /// <summary>
        /// Used as a font size and floored to an int on each write, so 24.9 renders as 24.
        /// </summary>
        [Tooltip("the beging and end size of the text.")]
        public float beginingSize;

        [Tooltip("the beging and end size of the text.")]
        public float endSize;

        [Tooltip("The transition curve between the two sizes.")]
        public AnimationCurve sizeChangeAnimationCurve;
    }

    /// <summary>
    /// Screen-space text with no delay field, used by the combo commit flyer and the death split.
    /// Both callers overwrite beginingSize and startingColor with the combo text's current values.
    /// </summary>
    [System.Serializable]
    public struct spawnTextSettingsScreenSpace
    {
        [Tooltip("The Text which should be displayed.")]
        public string whatToWrite;

        /// <summary>
        /// Seconds of counted time. The death split's timer runs in every state, while other users
        /// pause outside Completed and Flying.
        /// </summary>
        [Tooltip("How Long should the animation take.")]
        public float transitionDuration;
   


        [Tooltip("Begning and End position on screen")]
        public Vector2 beginingPositionOnScreen;
        [Tooltip("Begning and End position on screen")]
        public Vector2 endPositionOnScreen;

        [Tooltip("The transition curve between the two Postions.")]
        public AnimationCurve poisitonChangeAnimationCureve;


        [Tooltip("The maximum value of an orthogonal displacement between bening and end position. ")]
        public float maxOrthogonaleDisplacement;

        [Tooltip("Relativ to the maximum Orthogonale displacement, how should the text move.")]
        public AnimationCurve maxOrthogonaleDisplacementAnimationCurve;


        [Tooltip("The Beging and end color of the text.")]
        public Color startingColor;

        [Tooltip("The Beging and end color of the text.")]
        public Color endColor;

        [Tooltip("The transition curve between the two colors.")]
        public AnimationCurve colorChangeAnimationCurve;


        [Tooltip("the beging and end size of the text.")]
        public float beginingSize;

        [Tooltip("the beging and end size of the text.")]
        public float endSize;

        [Tooltip("The transition curve between the two sizes.")]
        public AnimationCurve sizeChangeAnimationCurve;
    }

    /// <summary>
    /// hollyShit, awesome and godLike feed ManagePraises; multiplyer2x to multiplyer4x feed
    /// ManageMultiplyeyr. defaultPraisStyle, defaultScreenSpaceStyle and defaultOnPlayerDeathStyle
    /// serve text praises, combo commits and the death split.
    /// </summary>
    [System.Serializable]
    public struct textsStylesStructs
    {
        public spawnTextSettingsPlayerSpace defaultPraisStyle;
        public spawnTextSettingsScreenSpace defaultScreenSpaceStyle;
        public spawnTextSettingsScreenSpace defaultMultiplyerSpaceStyle;  
        public spawnTextSettingsScreenSpace defaultOnPlayerDeathStyle;
        /// <summary>
        /// For text praises, nameOfTheImage of these image styles is the string that gets written.
        /// </summary>
        public  spawnImageSettingsPlayerSpace hollyShit;
        public  spawnImageSettingsPlayerSpace godLike;
        public spawnImageSettingsPlayerSpace awesome;
        public spawnImageSettingsPlayerSpace portal;
        public spawnImageSettingsPlayerSpace newHighScore;
        public spawnImageSettingsPlayerSpace bestCombo;
        public spawnImageSettingsScreenSpace multiplyer2x;
        public spawnImageSettingsScreenSpace multiplyer3x;
        public spawnImageSettingsScreenSpace multiplyer4x;
    } 
    #endregion



    /// <summary>
    /// Runs the singleton guard first; the render mode and reference caching below depend on
    /// UICanvas and scoreThisComboUI being assigned in the inspector.
    /// </summary>
    void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Copies the chosen CanvasSpace onto the canvas, so the position code that branches on
        // canvasSpace matches how the canvas is rendered.
        switch (canvasSpace)
        {
            case CanvasSpace.screenSpaceOverlay:
                UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                break;
            case CanvasSpace.screenSpaceCamera:
                UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                break;
        }

        UIRectTransform = UICanvas.GetComponent<RectTransform>();
        scoreThisComboUIRectTransform = scoreThisComboUI.GetComponent<RectTransform>();
        // Needed only by the permanent multiplier paths and the SetMultiplyer calls at the end of
        // the spawn coroutines.
        multiplyerUIImageBase = GetComponent<UIMultiplyerImageBased>();
     
    }

    /// <summary>
    /// Zen mode takes a reduced path. Otherwise ManageScoreUI runs first so the combo text's active
    /// state is settled before it is positioned, resized and recolored in the same frame.
    /// </summary>
    void Update()
    {
        if (LocalGameManager.Singleton.ZenModus)
        {
            ManageZenModus();
        }
        else
        {
            ManageScoreUI();
            ManageComboCounterPosition();
            ManageComboScoreSize();  //2 Determines the size of the combo score ex. multiplyer
            ManagePraises();
            ManageMultiplyeyr();
            // Re-enables the Canvas on this GameObject each normal frame, undoing the disable done
            // by ManageZenModus.
            gameObject.GetComponent<Canvas>().enabled = true;
        }
    }



    /// <summary>
    /// Hides the combo score and the Canvas on this GameObject, yet still evaluates praises, so
    /// praise sound is skipped but bonuses can still be paid.
    /// </summary>
    private void ManageZenModus()
    {
        scoreThisComboUI.gameObject.SetActive(false);
        ManagePraises();
        this.gameObject.GetComponent<Canvas>().enabled = false;
    }



    /// <summary>
    /// Both transitions test activeSelf, so the color reset happens once per show or hide. A
    /// running color tween is therefore not overwritten every frame.
    /// </summary>
    private void ManageScoreUI()
    {
        
        if(LocalGameManager.Singleton.ScoreThisCombo==0 && scoreThisComboUI.gameObject.activeSelf)
        {
            scoreThisComboUI.color = comboTextOriginalColor;
            scoreThisComboUI.gameObject.SetActive(false);
        }

        if(LocalGameManager.Singleton.ScoreThisCombo != 0 && !scoreThisComboUI.gameObject.activeSelf)
        {
            scoreThisComboUI.gameObject.SetActive(true);
            scoreThisComboUI.color = comboTextOriginalColor;
        }

        // This check comes after the show branch, so while Dead the text ends the frame inactive
        // even when the combo score is nonzero.
        if(LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead)
        {
            scoreThisComboUI.gameObject.SetActive(false);
        }

        // The text updates even while hidden, so it already reads correctly when the combo text is
        // next shown.
        scoreThisComboUI.text =LocalGameManager.Singleton.ScoreThisCombo.ToString();
    }


    /// <summary>
    /// Places the combo text near the player. With no PlayerMovement instance it does nothing, and
    /// the text keeps its last position.
    /// </summary>
    private void ManageComboCounterPosition()
    {
       

        if(PlayerMovement.Singleton == null)
        {
            return;
        }

        switch (canvasSpace)
        {
            case CanvasSpace.screenSpaceOverlay:
                // WorldToScreenPoint gives pixels, which match world positions on an overlay
                // canvas.
                Vector2 rawPlayerPosOnScreen = calculatePlayerScreenPos(PlayerMovement.Singleton.gameObject,CameraManager.singelton.mainCamera.mainCameraReference);
                Vector2 comboTextPositionBasedOnPlayerScreenPosition = CalculateComboTextPositonBasedOnPlyerPos(rawPlayerPosOnScreen, comboOffsetRelativToPlayer);

                PositionTextOnScreen(scoreThisComboUI, comboTextPositionBasedOnPlayerScreenPosition);
                break;
            case CanvasSpace.screenSpaceCamera:
                // Viewport coordinates run 0..1 across the canvas camera's view of the player.
                Vector3 screenPos = CameraManager.singelton.canvasCamera.referenceToInstantiatedCamera.WorldToViewportPoint(LocalGameManager.Singleton.player.transform.position);
                // Maps the viewport point to a center-anchored canvas position: viewport x 0.75 on
                // an 800-wide canvas gives 0.75*800 - 400 = 200.
                Vector3 newPos = new Vector3(screenPos.x * UIRectTransform.sizeDelta.x - UIRectTransform.sizeDelta.x * 0.5f, screenPos.y * UIRectTransform.sizeDelta.y - UIRectTransform.sizeDelta.y * 0.5f, screenPos.z);

                // The z component is dropped when the vector is assigned to the Vector2
                // anchoredPosition.
                newPos += new Vector3(comboOffsetRelativToPlayer.x, comboOffsetRelativToPlayer.y, newPos.z);

                scoreThisComboUIRectTransform.anchoredPosition = newPos; 
                // Turns the player's forward direction into the canvas camera's local space and
                // uses it as the text's forward, so the text tilts with the player's heading.
                Vector3 plyerForwardOnCanvas = CameraManager.singelton.canvasCamera.referenceToInstantiatedCamera.transform.InverseTransformVector(LocalGameManager.Singleton.player.transform.forward);
                scoreThisComboUIRectTransform.forward = plyerForwardOnCanvas ; 
                break;
        }

    }
 
    
    /// <summary>
    /// This methods adjusts the size of the combo text in the UI, based on the current multiplyer.
    /// </summary>
    private void ManageComboScoreSize()
    {
        
        // The guard is on PlayerProximeter, while the target comes from ScoreManager.scoreAmount.
        // With smooth factor 4 and a target of 1 from 0, the factor goes 0.25, 0.4375, 0.578…
        // until the gap falls under the threshold and snaps.
        if(PlayerProximeter.Singleton != null)
        {
            float target = ScoreManager.Singleton.scoreAmount;
            float diff = Mathf.Abs(target - currentComboSizeChangeLerpFactor);
            if(diff >= comboTextSizeChangeThreshhold)
            {
                currentComboSizeChangeLerpFactor = Mathf.Lerp(currentComboSizeChangeLerpFactor, target, 1f / comboTextSizeChangeSmoothFactor);
            }
            else
            {
                currentComboSizeChangeLerpFactor = target;
            }
            
            // A factor of 0.5 with range (30, 60) gives 45. The int cast truncates, so 45.9
            // renders as 45.
            scoreThisComboUI.fontSize = (int)Mathf.Lerp(comboTextSizeRange.x, comboTextSizeRange.y, currentComboSizeChangeLerpFactor);
        }
    }

    void ManagePraises()
    {
        float calculatedDelay = firstDelay;
        // Praises are checked every frame while Flying. A praise whose object is still a child of
        // this object is not spawned again and pays no second bonus, because the call paths look
        // up its name first.
        if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
        {

            // Holy-shit praise: proximity and speed must both exceed their thresholds in
            // ScoreManager.praiseSettings.
            if (PlayerProximeter.Singleton.proximityAmount > ScoreManager.Singleton.praiseSettings.proximityAmountForHolyShit && PlayerProximeter.Singleton.CalculatePlayerSpeedValue() >ScoreManager.Singleton.praiseSettings.speedForholyShit)
            {
                // The achievement call and the run flag below run on every frame the condition
                // holds, because only the sound and the bonus are gated by the child lookup inside
                // the call.
                AudioClip audioToPlay = AudioManager_02.Singleton.oneShotLibrary.holyshitAudio;

                //include the steam ach
                SteamIntegration.Singleton.ACH_Awesome(); LocalGameManager.Singleton.AwesomeThisRun = true;


                // The text path writes the image style's name, so both modes share one style entry
                // per praise.
                switch (praisesTyp)
                {
                    case TypeOfUIAssets.ImageBase:
                        CallAPraisImage(stylesLibrary.hollyShit, calculatedDelay, ScoreManager.Singleton.praiseSettings.praisesBonus.holyShit, audioToPlay, praisesRandomColor, false);
                        break;
                    case TypeOfUIAssets.TextBase:
                        CallAPraisText(stylesLibrary.hollyShit.nameOfTheImage, calculatedDelay, ScoreManager.Singleton.praiseSettings.praisesBonus.holyShit, audioToPlay, showBonous, praisesRandomColor, false);
                        break;
                }
                // Pushes any later praise from this frame back by one step so they appear one
                // after another.
                calculatedDelay = calculatedDelay + delayBetweenPraises;
            }
            // Awesome praise: distanceToNearestObstecle and speed must both exceed their
            // thresholds.
            if (PlayerProximeter.Singleton.distanceToNearestObstecle > ScoreManager.Singleton.praiseSettings.distanceToNearestObstacle && PlayerProximeter.Singleton.CalculatePlayerSpeedValue() > ScoreManager.Singleton.praiseSettings.speedForAwesome)
            {
                AudioClip audioToPlay = AudioManager_02.Singleton.oneShotLibrary.awesomeAudio;

                //include the steam ach
                SteamIntegration.Singleton.ACH_Close(); LocalGameManager.Singleton.SocloseThisRun = true;


                switch (praisesTyp)
                {
                    case TypeOfUIAssets.ImageBase:
                        CallAPraisImage(stylesLibrary.awesome, calculatedDelay, ScoreManager.Singleton.praiseSettings.praisesBonus.awesome, audioToPlay, praisesRandomColor, false);
                        break;
                    case TypeOfUIAssets.TextBase:
                        CallAPraisText(stylesLibrary.awesome.nameOfTheImage, calculatedDelay, ScoreManager.Singleton.praiseSettings.praisesBonus.awesome, audioToPlay, showBonous, praisesRandomColor, false);
                        break;
                }
                calculatedDelay = calculatedDelay + delayBetweenPraises;
            }
            // Godlike praise needs three conditions: proximity, speed and the share of surrounding
            // obstacles.
            if (PlayerProximeter.Singleton.proximityAmount > ScoreManager.Singleton.praiseSettings.proximityAmountForGodlike && PlayerProximeter.Singleton.CalculatePlayerSpeedValue() > ScoreManager.Singleton.praiseSettings.speedForGodlike && PlayerProximeter.Singleton.numberOfObsteclesInTheSurrondingInPrecent > ScoreManager.Singleton.praiseSettings.surroundObstaclesPercentForPraise)
            {
                AudioClip audioToPlay = AudioManager_02.Singleton.oneShotLibrary.godlikeAudio;

                //include the steam ach
                SteamIntegration.Singleton.ACH_Olymp(); LocalGameManager.Singleton.GodlikeThisRun = true;


                switch (praisesTyp)
                {
                    case TypeOfUIAssets.ImageBase:
                        CallAPraisImage(stylesLibrary.godLike, calculatedDelay, ScoreManager.Singleton.praiseSettings.praisesBonus.godLike, audioToPlay, praisesRandomColor, false);
                        break;
                    case TypeOfUIAssets.TextBase:
                        CallAPraisText(stylesLibrary.godLike.nameOfTheImage, calculatedDelay, ScoreManager.Singleton.praiseSettings.praisesBonus.godLike, audioToPlay, showBonous, praisesRandomColor, false);
                        break;
                }
                calculatedDelay = calculatedDelay + delayBetweenPraises;
            }
        }
    }

    /// <summary>
    /// Some multiplyer managment methods.
    /// </summary>
    private void ManageMultiplyeyr()
    {
        // The cast truncates, so 2.7 counts as 2. Values of 1 and below take the branch that hides
        // multiplyerUI.
        int currentmulti = (int)ScoreManager.Singleton.currentMultiplayer;

        if(currentmulti > 1)
        {
            // Acts only on frames where ScoreManager reports a changed multiplier, so one change
            // yields one sound and one flyer.
            if(ScoreManager.Singleton.multiplyerHasChanged)
            {
                //play multiplyer sounds
                if(currentmulti == 2)
                {
                    AudioManager_02.Singleton.PlayOneShot(AudioManager_02.Singleton.oneShotLibrary.multiplyerX2, SettingsManager.Singleton.GetScoringVolume(), 1f);
                }
                else if (currentmulti == 3)
                {
                    AudioManager_02.Singleton.PlayOneShot(AudioManager_02.Singleton.oneShotLibrary.multiplyerX3, SettingsManager.Singleton.GetScoringVolume(), 1f);
                }
                else if (currentmulti == 4)
                {
                    AudioManager_02.Singleton.PlayOneShot(AudioManager_02.Singleton.oneShotLibrary.multiplyerX4, SettingsManager.Singleton.GetScoringVolume(), 1f);
                }



                // Matches the names that isMultiplyer recognizes, although the flyer below is
                // named from the style's nameOfTheImage.
                string strToDisplay = currentmulti.ToString() + "x";
                Color newColor = multiplyerUI.color;
                spawnImageSettingsScreenSpace settingsMultiplyer = new spawnImageSettingsScreenSpace();

                // Only 2, 3 and 4 have styles; for other values settingsMultiplyer stays a default
                // struct and newColor keeps multiplyerUI's current color.
                switch (currentmulti)
                {
                    case 2: //parameter selection depending on the multiplayer
                        settingsMultiplyer = stylesLibrary.multiplyer2x;
                        newColor = settingsMultiplyer.startingColor;
                        break;
                    case 3:
                        settingsMultiplyer = stylesLibrary.multiplyer3x;
                        newColor = settingsMultiplyer.startingColor;
                        break;
                    case 4:
                        settingsMultiplyer = stylesLibrary.multiplyer4x;
                        newColor = settingsMultiplyer.startingColor;
                        break;
                }


                //change the color of the combo text
                if (changeComboScoreColor)
                {
                    // The tween starts from whatever color the combo text has now, so a second
                    // change mid-tween continues from the partial color.
                    StartCoroutine(changeTextColor(scoreThisComboUI, newColor, colorChangeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
                }
                // the call evreything to change the final regard on change of multiplyer.

                if (showPermanentMultiplyer)
                {

                    // Makes the permanent label visible the first time the multiplier rises.
                    if (!multiplyerUI.gameObject.activeSelf)
                    {
                        multiplyerUI.gameObject.SetActive(true);
                    }

                    if (currentmulti == 2)
                    {
                        // Reaching 2 is treated as a fresh multiplier sequence for the image-based
                        // display.
                        multiplyerUIImageBase.CleanOldStuff();

                    }

                    if (praisesTyp == TypeOfUIAssets.TextBase)
                    {
                        multiplyerUI.text = strToDisplay;

                    }

                    // In both modes the flyer starts at the combo text and ends at the permanent
                    // label.
                    switch (canvasSpace)
                    {
                        case CanvasSpace.screenSpaceOverlay:
                            settingsMultiplyer.beginingPositionOnScreen = scoreThisComboUI.transform.position;
                            settingsMultiplyer.endPositionOnScreen = Singleton.multiplyerUI.transform.position;
                            break;
                        case CanvasSpace.screenSpaceCamera:
                            Vector3 loc = scoreThisComboUI.rectTransform.position;
                            settingsMultiplyer.beginingPositionOnScreen = new Vector2(loc.x, loc.y);
                            settingsMultiplyer.endPositionOnScreen = Singleton.multiplyerUI.rectTransform.position;
                            break;

                    }
                    // Equal sizes make spawnImage skip scaling, so the flyer keeps its starting
                    // scale the whole way.
                    settingsMultiplyer.endSize = settingsMultiplyer.beginingSize; 
                    // oneAtATime is false, so each change spawns a flyer even if an earlier one
                    // with the same name is still alive.
                    StructToSpawnImageCoroutin(settingsMultiplyer, false);
                    // changeTextColor stops early when the combo text is inactive, even though
                    // this tween targets multiplyerUI.
                    StartCoroutine(changeTextColor(multiplyerUI, newColor, colorChangeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));

                }
                else
                {
                    switch (canvasSpace)
                    {
                        case CanvasSpace.screenSpaceOverlay:
                            // The library start position is added to the player's screen pixel
                            // position, so there it acts as an offset from the player.
                            settingsMultiplyer.beginingPositionOnScreen = calculatePlayerScreenPos(PlayerMovement.Singleton.gameObject, CameraManager.singelton.mainCamera.mainCameraReference) + settingsMultiplyer.beginingPositionOnScreen;
                            break;
                        case CanvasSpace.screenSpaceCamera:
                            Vector3 loc = scoreThisComboUI.rectTransform.position;
                            settingsMultiplyer.beginingPositionOnScreen = new Vector2(loc.x, loc.y);
                            break;
                    }

                    // Ends at the permanent label's position even when it is hidden, and fades to
                    // alpha 0 on the way.
                    settingsMultiplyer.endPositionOnScreen = Singleton.multiplyerUI.rectTransform.position;
                    settingsMultiplyer.endColor = new Color(settingsMultiplyer.startingColor.r, settingsMultiplyer.startingColor.g, settingsMultiplyer.startingColor.b, 0);
                    StructToSpawnImageCoroutin(settingsMultiplyer, false);
                }
               


                


                                
            }
        }
        else //disable the mutiplyer UI if not active.
        {
            // Hidden once the multiplier falls back to 1 or below.
            if (multiplyerUI.gameObject.activeSelf)
            {
                multiplyerUI.gameObject.SetActive(false);
            }
        }
    }


    #region PublicFunction

    /// <summary>
    /// Splits the final combo score into two halves that fly apart from the combo text. The split
    /// skips zen mode and runs even though the player is dead.
    /// </summary>
    public void OnPLayerDeathAnimation(int comboScore)
    {
        if (LocalGameManager.Singleton.ZenModus)
        {
            return;
        }

        string scoreToString = comboScore.ToString();
        int lenght = scoreToString.Length;

        // Integer division puts the extra digit in the second half: 12345 gives "12" and "345",
        // and 7 gives "" and "7".
        int halfOfTheLenght = lenght / 2;
      
        string firstHalf = scoreToString.Substring(0,halfOfTheLenght);
        string secondHalf = scoreToString.Substring(halfOfTheLenght, lenght - halfOfTheLenght);

        // The gap grows with digit count: five digits give 30 units each side of the combo text,
        // and each half then travels another 30 outward.
        float ofsettBuffer = lenght * 6;
        float ofset = 30;

        spawnTextSettingsScreenSpace settings = stylesLibrary.defaultOnPlayerDeathStyle;
        settings.beginingSize = scoreThisComboUI.fontSize;
        settings.startingColor = scoreThisComboUI.color;
        settings.beginingPositionOnScreen = scoreThisComboUI.rectTransform.position + new Vector3(-ofsettBuffer,0,0);
        settings.whatToWrite = firstHalf;
        // Only x is derived. The end y comes from the death style's stored endPositionOnScreen, an
        // absolute value.
        settings.endPositionOnScreen = new Vector2(-ofset + settings.beginingPositionOnScreen.x, settings.endPositionOnScreen.y) ;

        // The struct is passed by value, so changing settings afterwards does not affect this
        // first half.
        StructToSpawnTextCoroutinPlayerDeath(settings, false);


        // Reuses the same settings; the y set for the first half carries over unchanged into the
        // second.
        settings.whatToWrite = secondHalf;
        settings.beginingPositionOnScreen = scoreThisComboUI.rectTransform.position + new Vector3(ofsettBuffer, 0, 0);
        settings.endPositionOnScreen = new Vector2( ofset + settings.beginingPositionOnScreen.x, settings.endPositionOnScreen.y);
        // spawnTextInAnyState is used because the other spawners stop on Dead, which is the state
        // during this call.
        StructToSpawnTextCoroutinPlayerDeath(settings, false);
    }
    /// <summary>
    /// Sends a "+N" text from the combo text to the run score. The 13-parameter spawnText refreshes
    /// currentScore when this flyer finishes.
    /// </summary>
    public void CommitComboScore(int scoreThisCombo)
    {
        if (LocalGameManager.Singleton.ZenModus)
        {
            return;
        }

        // A zero combo spawns nothing and leaves currentScore as it is.
        if (scoreThisCombo != 0)
        {
            spawnTextSettingsScreenSpace settings = stylesLibrary.defaultScreenSpaceStyle;
            // The flyer's name is this string, so a second commit of the same value is dropped
            // while the first is still flying.
            settings.whatToWrite = "+" + scoreThisCombo.ToString();
            settings.beginingPositionOnScreen = Singleton.scoreThisComboUI.rectTransform.position;

            // transform and rectTransform are the same component on a UI element, so both branches
            // read the same position.
            switch (canvasSpace)
            {
                case CanvasSpace.screenSpaceOverlay:
                    settings.endPositionOnScreen = Singleton.scoreThisRunUI.transform.position;
                    break;
                case CanvasSpace.screenSpaceCamera:
                    settings.endPositionOnScreen = Singleton.scoreThisRunUI.rectTransform.position;
                    break;
            }

            // Starts the flyer with the combo text's current size and color so it appears to lift
            // off from it.
            settings.beginingSize = Singleton.scoreThisComboUI.fontSize;
            settings.startingColor = Singleton.scoreThisComboUI.color;

            StructToSpawnTextCoroutin(settings, true);
        }
        
    }
    #endregion

    /// <summary>
    /// Unpacks a player-space text style into the following spawnText overload. transform.Find with
    /// a plain name searches only direct children, which is where all spawns are placed.
    /// </summary>
    public void StructToSpawnTextCoroutin(spawnTextSettingsPlayerSpace playerScreenStruct, bool oneAtATime)
    {
        if (oneAtATime)
        {
            //to avoid recalling the same coroutins while the first one is active.
            if (Singleton.gameObject.transform.Find(playerScreenStruct.whatToWrite) == null)
            {
                StartCoroutine(Singleton.spawnText(playerScreenStruct.whatToWrite,
                                                    playerScreenStruct.transitionDuration,
                                                    playerScreenStruct.transitionDely,
                                                    playerScreenStruct.beginingBasedOnPlayerPos,
                                                    playerScreenStruct.DirectionWhichItshouldMoveTo,
                                                    playerScreenStruct.movementSpeed,
                                                    playerScreenStruct.startingColor,
                                                    playerScreenStruct.endColor,
                                                    playerScreenStruct.colorChangeAnimationCurve,
                                                    playerScreenStruct.beginingSize,
                                                    playerScreenStruct.endSize,
                                                    playerScreenStruct.sizeChangeAnimationCurve
                    ));
            }
        }
        else
        {
            StartCoroutine(Singleton.spawnText(playerScreenStruct.whatToWrite,
                                                    playerScreenStruct.transitionDuration,
                                                    playerScreenStruct.transitionDely,
                                                    playerScreenStruct.beginingBasedOnPlayerPos,
                                                    playerScreenStruct.DirectionWhichItshouldMoveTo,
                                                    playerScreenStruct.movementSpeed,
                                                    playerScreenStruct.startingColor,
                                                    playerScreenStruct.endColor,
                                                    playerScreenStruct.colorChangeAnimationCurve,
                                                    playerScreenStruct.beginingSize,
                                                    playerScreenStruct.endSize,
                                                    playerScreenStruct.sizeChangeAnimationCurve
                    ));
        }
        
        
    }

    /// <summary>
    /// Resolves to the screen-space spawnText that adds sideways displacement and updates
    /// currentScore when it ends.
    /// </summary>
    public void StructToSpawnTextCoroutin(spawnTextSettingsScreenSpace playerScreenStruct, bool oneAtATime)
    {
        if (oneAtATime)
        {
            //to avoid recalling the same coroutins while the first one is active.
            if (Singleton.gameObject.transform.Find(playerScreenStruct.whatToWrite) == null)
            {
                StartCoroutine(Singleton.spawnText(playerScreenStruct.whatToWrite,
                                                    playerScreenStruct.transitionDuration,
                                                    playerScreenStruct.beginingPositionOnScreen,
                                                    playerScreenStruct.endPositionOnScreen,
                                                    playerScreenStruct.poisitonChangeAnimationCureve,
                                                    playerScreenStruct.maxOrthogonaleDisplacement,
                                                    playerScreenStruct.maxOrthogonaleDisplacementAnimationCurve,
                                                    playerScreenStruct.startingColor,
                                                    playerScreenStruct.endColor,
                                                    playerScreenStruct.colorChangeAnimationCurve,
                                                    playerScreenStruct.beginingSize,
                                                    playerScreenStruct.endSize,
                                                    playerScreenStruct.sizeChangeAnimationCurve
                    ));
            }
        }
        else
        {
            StartCoroutine(Singleton.spawnText(playerScreenStruct.whatToWrite,
                                               playerScreenStruct.transitionDuration,
                                               playerScreenStruct.beginingPositionOnScreen,
                                               playerScreenStruct.endPositionOnScreen,
                                               playerScreenStruct.poisitonChangeAnimationCureve,
                                               playerScreenStruct.maxOrthogonaleDisplacement,
                                               playerScreenStruct.maxOrthogonaleDisplacementAnimationCurve,
                                               playerScreenStruct.startingColor,
                                               playerScreenStruct.endColor,
                                               playerScreenStruct.colorChangeAnimationCurve,
                                               playerScreenStruct.beginingSize,
                                               playerScreenStruct.endSize,
                                               playerScreenStruct.sizeChangeAnimationCurve
                    ));
        }
    }

    /// <summary>
    /// Unpacks a screen-space image style into spawnImage. The same name gate applies when
    /// oneAtATime is set.
    /// </summary>
    public void StructToSpawnImageCoroutin(spawnImageSettingsScreenSpace playerScreenStruct, bool oneAtATime)
    {
        if (oneAtATime)
        {
            //to avoid recalling the same coroutins while the first one is active.
            if (Singleton.gameObject.transform.Find(playerScreenStruct.nameOfTheImage) == null)
            {
                StartCoroutine(Singleton.spawnImage(playerScreenStruct.nameOfTheImage,
                                                    playerScreenStruct.image,
                                                    playerScreenStruct.transitionDuration,
                                                    playerScreenStruct.transitionDely,
                                                    playerScreenStruct.beginingPositionOnScreen,
                                                    playerScreenStruct.endPositionOnScreen,
                                                    playerScreenStruct.poisitonChangeAnimationCureve,
                                                    playerScreenStruct.maxOrthogonaleDisplacement,
                                                    playerScreenStruct.maxOrthogonaleDisplacementAnimationCurve,
                                                    playerScreenStruct.startingColor,
                                                    playerScreenStruct.endColor,
                                                    playerScreenStruct.colorChangeAnimationCurve,
                                                    playerScreenStruct.beginingSize,
                                                    playerScreenStruct.endSize,
                                                    playerScreenStruct.sizeChangeAnimationCurve,
                                                    playerScreenStruct.beginingRotation,
                                                    playerScreenStruct.endRotation,
                                                    playerScreenStruct.rotationChangeAnimationCurve
                    ));
            }
        }
        else
        {
            StartCoroutine(Singleton.spawnImage(playerScreenStruct.nameOfTheImage,
                                                playerScreenStruct.image,
                                                playerScreenStruct.transitionDuration,
                                                playerScreenStruct.transitionDely,
                                                playerScreenStruct.beginingPositionOnScreen,
                                                playerScreenStruct.endPositionOnScreen,
                                                playerScreenStruct.poisitonChangeAnimationCureve,
                                                playerScreenStruct.maxOrthogonaleDisplacement,
                                                playerScreenStruct.maxOrthogonaleDisplacementAnimationCurve,
                                                playerScreenStruct.startingColor,
                                                playerScreenStruct.endColor,
                                                playerScreenStruct.colorChangeAnimationCurve,
                                                playerScreenStruct.beginingSize,
                                                playerScreenStruct.endSize,
                                                playerScreenStruct.sizeChangeAnimationCurve,
                                                playerScreenStruct.beginingRotation,
                                                playerScreenStruct.endRotation,
                                                playerScreenStruct.rotationChangeAnimationCurve
                    ));
        }
    }

    /// <summary>
    /// Resolves to the spawnImage overload that anchors on the combo text and moves by speed and
    /// direction.
    /// </summary>
    public void StructToSpawnImageCoroutin(spawnImageSettingsPlayerSpace playerScreenStruct, bool oneAtATime)
    {
        if (oneAtATime)
        {
            //to avoid recalling the same coroutins while the first one is active.
            if (Singleton.gameObject.transform.Find(playerScreenStruct.nameOfTheImage) == null)
            {
                StartCoroutine(Singleton.spawnImage(playerScreenStruct.nameOfTheImage,
                                                    playerScreenStruct.image,
                                                    playerScreenStruct.transitionDuration,
                                                    playerScreenStruct.transitionDely,
                                                    playerScreenStruct.beginingBasedOnPlayerPos,
                                                    playerScreenStruct.DirectionWhichItshouldMoveTo,
                                                    playerScreenStruct.movementSpeed,
                                                    playerScreenStruct.startingColor,
                                                    playerScreenStruct.endColor,
                                                    playerScreenStruct.colorChangeAnimationCurve,
                                                    playerScreenStruct.beginingSize,
                                                    playerScreenStruct.endSize,
                                                    playerScreenStruct.sizeChangeAnimationCurve,
                                                    playerScreenStruct.beginingRotation,
                                                    playerScreenStruct.endRotation,
                                                    playerScreenStruct.rotationChangeAnimationCurve
                    ));
            }
        }
        else
        {
            StartCoroutine(Singleton.spawnImage(playerScreenStruct.nameOfTheImage,
                                                   playerScreenStruct.image,
                                                   playerScreenStruct.transitionDuration,
                                                   playerScreenStruct.transitionDely,
                                                   playerScreenStruct.beginingBasedOnPlayerPos,
                                                   playerScreenStruct.DirectionWhichItshouldMoveTo,
                                                   playerScreenStruct.movementSpeed,
                                                   playerScreenStruct.startingColor,
                                                   playerScreenStruct.endColor,
                                                   playerScreenStruct.colorChangeAnimationCurve,
                                                   playerScreenStruct.beginingSize,
                                                   playerScreenStruct.endSize,
                                                   playerScreenStruct.sizeChangeAnimationCurve,
                                                   playerScreenStruct.beginingRotation,
                                                   playerScreenStruct.endRotation,
                                                   playerScreenStruct.rotationChangeAnimationCurve
                    ));
        }
    }

    /// <summary>
    /// Same as the screen-space text overload but uses spawnTextInAnyState, whose timer ignores the
    /// player state.
    /// </summary>
    public void StructToSpawnTextCoroutinPlayerDeath(spawnTextSettingsScreenSpace playerScreenStruct, bool oneAtATime)
    {
        if (oneAtATime)
        {
            //to avoid recalling the same coroutins while the first one is active.
            if (Singleton.gameObject.transform.Find(playerScreenStruct.whatToWrite) == null)
            {
                StartCoroutine(Singleton.spawnTextInAnyState(playerScreenStruct.whatToWrite,
                                                    playerScreenStruct.transitionDuration,
                                                    playerScreenStruct.beginingPositionOnScreen,
                                                    playerScreenStruct.endPositionOnScreen,
                                                    playerScreenStruct.poisitonChangeAnimationCureve,
                                                    playerScreenStruct.maxOrthogonaleDisplacement,
                                                    playerScreenStruct.maxOrthogonaleDisplacementAnimationCurve,
                                                    playerScreenStruct.startingColor,
                                                    playerScreenStruct.endColor,
                                                    playerScreenStruct.colorChangeAnimationCurve,
                                                    playerScreenStruct.beginingSize,
                                                    playerScreenStruct.endSize,
                                                    playerScreenStruct.sizeChangeAnimationCurve
                    ));
            }
        }
        else
        {
            StartCoroutine(Singleton.spawnTextInAnyState(playerScreenStruct.whatToWrite,
                                                playerScreenStruct.transitionDuration,
                                                playerScreenStruct.beginingPositionOnScreen,
                                                playerScreenStruct.endPositionOnScreen,
                                                playerScreenStruct.poisitonChangeAnimationCureve,
                                                playerScreenStruct.maxOrthogonaleDisplacement,
                                                playerScreenStruct.maxOrthogonaleDisplacementAnimationCurve,
                                                playerScreenStruct.startingColor,
                                                playerScreenStruct.endColor,
                                                playerScreenStruct.colorChangeAnimationCurve,
                                                playerScreenStruct.beginingSize,
                                                playerScreenStruct.endSize,
                                                playerScreenStruct.sizeChangeAnimationCurve
                    ));
        }
    }

    /// <summary>
    /// Builds the shown string, for example "Awesome\n+500" with showScoreBonous, grants the sound
    /// and bonus once per live copy, then spawns the text.
    /// </summary>
    public void CallAPraisText(string prais, float delayAmount, float bonousOnScore, AudioClip praiseAudio,bool showScoreBonous, bool randomColor, bool addBonusToRunScore)
    {
        string buffer = prais;
        if(showScoreBonous)
        {
            buffer = buffer + "\n+" + bonousOnScore.ToString();
        }

        // Sound and bonus are granted only when no object with the name it is shown under (empty
        // in zen mode) exists. A condition held for many frames therefore pays out once per
        // appearance.
        if (Singleton.gameObject.transform.Find(LocalGameManager.Singleton.ZenModus ? string.Empty : buffer) == null)
        {
            // Zen mode skips the sound but not the bonus.
            if(LocalGameManager.Singleton.ZenModus == false)
            {
                AudioManager_02.Singleton.PlayOneShot(praiseAudio, SettingsManager.Singleton.GetScoringVolume(), 1.0f);
            }
            
            // Exactly one of the two bonus calls runs, chosen by addBonusToRunScore.
            if (addBonusToRunScore == false)
            {
                ScoreManager.Singleton.AddBonus(bonousOnScore);
            }

            if(addBonusToRunScore)
            {
                ScoreManager.Singleton.AddBonusToRunScore(bonousOnScore);
            }


        }

        // A copy of the template, so the edits below do not change stylesLibrary.
        spawnTextSettingsPlayerSpace sets = stylesLibrary.defaultPraisStyle;
        sets.whatToWrite = buffer;

        //So that the name of the info object stays the same for every praise, in zen mode
        if (LocalGameManager.Singleton.ZenModus)
        {
            sets.whatToWrite = string.Empty;
        }


        if (randomColor)
        {
            sets.startingColor = ColorGenerator.GetRandomColorWithinColorScheme(WorldManager.currentWorld.ColorScheme);
        }


        // Keeps the start color's RGB and fades alpha to 0 over the color curve.
        sets.endColor = new Color(sets.startingColor.r, sets.startingColor.g, sets.startingColor.b, 0);
        sets.transitionDely = delayAmount;
        // The direction cursor advances on every call, even when the spawn below is then dropped
        // by the name check.
        sets.DirectionWhichItshouldMoveTo = IterateThroughDirectionsArray(praisesDirection, ref currentIndexOfDirectionArray);


        // oneAtATime keeps one copy per name. In zen mode every praise shares the empty name, so
        // one zen praise at a time is shown.
        StructToSpawnTextCoroutin(sets, true);
    }

    /// <summary>
    /// Image praise with sound. prais is a by-value copy, so the edits below stay local to this
    /// call.
    /// </summary>
    public void CallAPraisImage(spawnImageSettingsPlayerSpace prais, float delayAmount, float bonousOnScore, AudioClip praiseAudio, bool giveRandomColor, bool addBonusToRunScore)
    {
        // The bonus is granted only if no child with this image's name exists, so a condition held
        // over many frames pays once per appearance.
        if (Singleton.gameObject.transform.Find(prais.nameOfTheImage) == null)
        {
            if (LocalGameManager.Singleton.ZenModus == false)
            {
                AudioManager_02.Singleton.PlayOneShot(praiseAudio, SettingsManager.Singleton.GetScoringVolume(), 1.0f);
            }

            if (addBonusToRunScore == false)
            {
                ScoreManager.Singleton.AddBonus(bonousOnScore);
            }

            if (addBonusToRunScore)
            {
                ScoreManager.Singleton.AddBonusToRunScore(bonousOnScore);
            }
        }



        

        if(giveRandomColor)
        {
            prais.startingColor = ColorGenerator.GetRandomColorWithinColorScheme(WorldManager.currentWorld.ColorScheme);
        }
        // Keeps the RGB and sets alpha to 0 so the praise fades out.
        prais.endColor = new Color(prais.startingColor.r, prais.startingColor.g, prais.startingColor.b, 0);
        prais.transitionDely = delayAmount;
        
        if(LocalGameManager.Singleton.ZenModus)
        {
            // In zen mode the start offset is replaced with a fixed value.
            prais.beginingBasedOnPlayerPos = new Vector2(10000, 10000);
        }

        // Advances the shared direction cursor even when the spawn is then dropped by the name
        // check.
        prais.DirectionWhichItshouldMoveTo = IterateThroughDirectionsArray(praisesDirection, ref currentIndexOfDirectionArray);

        StructToSpawnImageCoroutin(prais, true);
        
    }

    /// <summary>
    /// Same as the other CallAPraisImage but plays no sound and uses its own fixed zen offset.
    /// </summary>
    public void CallAPraisImage(spawnImageSettingsPlayerSpace prais, float delayAmount, float bonousOnScore,bool giveRandomColor, bool addBonusToRunScore)
    {
        if (Singleton.gameObject.transform.Find(prais.nameOfTheImage) == null)
        {
            if (addBonusToRunScore == false)
            {
                ScoreManager.Singleton.AddBonus(bonousOnScore);
            }

            if (addBonusToRunScore)
            {
                ScoreManager.Singleton.AddBonusToRunScore(bonousOnScore);
            }
        }

        if(giveRandomColor)
        {
            prais.startingColor = ColorGenerator.GetRandomColorWithinColorScheme(WorldManager.currentWorld.ColorScheme);
        }
        prais.endColor = new Color(prais.startingColor.r, prais.startingColor.g, prais.startingColor.b, 0);
        prais.transitionDely = delayAmount;
        
        if(LocalGameManager.Singleton.ZenModus)
        {
            prais.beginingBasedOnPlayerPos = new Vector2(1000, 1000);
        }

        prais.DirectionWhichItshouldMoveTo = IterateThroughDirectionsArray(praisesDirection, ref currentIndexOfDirectionArray);

        StructToSpawnImageCoroutin(prais, true);
    }


    /// <summary>
    /// These are the private algorythms to make this whole thing work.
    /// </summary>



    #region Algorithms

    public Vector2 calculatePlayerScreenPos(GameObject playerRef, Camera mainCamera)
    {
        // WorldToScreenPoint returns pixels with depth in z; the conversion to Vector2 drops the
        // depth.
        return mainCamera.WorldToScreenPoint(playerRef.transform.position);
    }

    /// <summary>
    /// Calcualtes the position based on the offset value relativ to the players Position
    /// </summary>
    /// <param name="playerScreenPos"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    private Vector2 CalculateComboTextPositonBasedOnPlyerPos(Vector2 playerScreenPos, Vector2 offset)
    {
        // Scales the offset by the main camera's pixel size: (0.1, -0.05) on 1280x720 gives (128,
        // -36) pixels.
        Vector2 offsetInPixels = new Vector2(CameraManager.singelton.mainCamera.mainCameraReference.pixelWidth * offset.x, CameraManager.singelton.mainCamera.mainCameraReference.pixelHeight * offset.y);
        return playerScreenPos + offsetInPixels;
    }

    private void PositionTextOnScreen(Text textRef, Vector2 position)
    {
        // Sets the world position, which equals the screen pixel position on an overlay canvas.
        textRef.transform.position = position;
       
    }

    /// <summary>
    /// Returns toIterate[currentIndex] and leaves currentIndex pointing at the next entry, wrapping
    /// before the read. With three entries, calls return 0, 1, 2, 0, 1 and so on.
    /// </summary>
    Vector2 IterateThroughDirectionsArray(Vector2[] toIterate, ref int currentIndex)
    {
        Vector2 result = Vector2.zero;

        if (currentIndex >= toIterate.Length)
        {
            currentIndex = 0;
        }
        result = toIterate[currentIndex];
        currentIndex++;

        return result;
 
    }

    /// <summary>
    /// Exact, case-sensitive match, so names like "2X" or "2x " do not count.
    /// </summary>
    private bool isMultiplyer(string inpput)
    {
        if(inpput =="2x" ||inpput =="3x" || inpput == "4x")
        {
            return true;
        }
        return false;
    }



    #endregion


    #region Coroutins
    /// <summary>
    /// This is a screen-space text fly without sideways displacement, paused outside Completed and
    /// Flying.
    /// </summary>
    public IEnumerator spawnText(string whatToWrite,
                                 float transitionDuration,
                                 Vector2 beginingPositionOnScreen,
                                 Vector2 endPositionOnScreen,
                                 AnimationCurve poisitonChangeAnimationCureve,
                                 Color startingColor,
                                 Color endColor,
                                 AnimationCurve colorChangeAnimationCurve,
                                 float beginingSize,
                                 float endSize,
                                 AnimationCurve sizeChangeAnimationCurve)
    {      



        // Set once the timer reaches transitionDuration or the state becomes Dead.
        bool transitionIsFinished = false;

        // Parented under this object with worldPositionStays false. The name set next makes the
        // object findable by the oneAtATime checks.
        GameObject newTextGameObject = Instantiate(textPrefab, transform.gameObject.transform, false);
        newTextGameObject.name = whatToWrite;

        Text myText = newTextGameObject.GetComponent<Text>();
        myText.text = whatToWrite;
        myText.color = startingColor;
        myText.fontSize = (int)Math.Floor(beginingSize);
        myText.rectTransform.position = beginingPositionOnScreen;

        bool colorShouldTransit = true;
        bool sizeShouldTransit = true;
        bool positionShouldTransit = true;

        // Channels whose start and end match are never written again, so they keep their initial
        // values.
        if(beginingPositionOnScreen == endPositionOnScreen)
        {
            positionShouldTransit = false;
        }

        if(beginingSize == endSize)
        {
            sizeShouldTransit = false;
        }

        if(startingColor == endColor)
        {
            colorShouldTransit = false;
        }

        float timer = 0;


        while (!transitionIsFinished)
        {
            // The timer advances only while Completed or Flying, so every other state freezes the
            // animation.
            if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Completed || LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
            {
                timer = timer + Time.deltaTime;
            }

            // lerpFactor can pass 1 on the last frame; the curve's own evaluation decides the
            // value there.
            float lerpFactor = timer / transitionDuration;

            // Marks the loop finished and yields once; after resuming, the rest of this pass still
            // runs before the loop exits.
            if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead)
            {
                transitionIsFinished = true;
                yield return null;
            }

            if (positionShouldTransit)
            {
                myText.rectTransform.position = Vector2.Lerp(beginingPositionOnScreen, endPositionOnScreen, poisitonChangeAnimationCureve.Evaluate(lerpFactor));
                
            }
            
            if(colorShouldTransit)
            {
                myText.color = Color.Lerp(startingColor, endColor, colorChangeAnimationCurve.Evaluate(lerpFactor));
            }
            

            if(sizeShouldTransit)
            {
                myText.fontSize = (int)Math.Floor(Mathf.Lerp(beginingSize, endSize, sizeChangeAnimationCurve.Evaluate(lerpFactor)));
            }



            if (timer >= transitionDuration)
            {
                transitionIsFinished = true;
            }
            yield return null;
        }

        // Destroy is deferred to the end of the frame, so myText can still be read just below.
        Destroy(newTextGameObject);

        if (showPermanentMultiplyer)
        {
            // Only spawns whose text is "2x", "3x" or "4x" update the image-based multiplier.
            if (isMultiplyer(myText.text))
            {
                multiplyerUIImageBase.SetMultiplyer((int)ScoreManager.Singleton.currentMultiplayer);
            }
        }

        yield break;
    }




    /// <summary>
    /// Screen-space text that flies between two positions with an optional sideways swing; at its
    /// end it refreshes currentScore from ScoreThisRun.
    /// </summary>
    public IEnumerator spawnText(string whatToWrite,
                                 float transitionDuration,
                                 Vector2 beginingPositionOnScreen,
                                 Vector2 endPositionOnScreen,
                                 AnimationCurve poisitonChangeAnimationCureve,
                                 float maxOrthogonaleDisplacement,
                                 AnimationCurve maxOrthogonaleDisplacementAnimationCurve,
                                 Color startingColor,
                                 Color endColor,
                                 AnimationCurve colorChangeAnimationCurve,
                                 float beginingSize,
                                 float endSize,
                                 AnimationCurve sizeChangeAnimationCurve)
    {



        bool transitionIsFinished = false;

        GameObject newTextGameObject = Instantiate(textPrefab, transform.gameObject.transform, false);
        newTextGameObject.name = whatToWrite;

        Text myText = newTextGameObject.GetComponent<Text>();
        myText.text = whatToWrite;
        myText.color = startingColor;
        myText.fontSize = (int)Math.Floor(beginingSize);
        myText.rectTransform.position = beginingPositionOnScreen;

        bool colorShouldTransit = true;
        bool sizeShouldTransit = true;
        bool positionShouldTransit = true;
        bool orthogonalDisplacement = true;

        if (beginingPositionOnScreen == endPositionOnScreen)
        {
            positionShouldTransit = false;
        }

        if (beginingSize == endSize)
        {
            sizeShouldTransit = false;
        }

        if (startingColor == endColor)
        {
            colorShouldTransit = false;
        }

        // A zero swing skips the displacement step completely.
        if(maxOrthogonaleDisplacement == 0)
        {
            orthogonalDisplacement = false;
        }


        // Begin and end are converted to Vector3 with z = 0. If they are equal, normalized gives
        // zero and so does the perpendicular vector.
        Vector3 movementDirectionVector = (endPositionOnScreen - beginingPositionOnScreen).normalized;

        Vector3 rotationVector = new Vector3(0, 0, 1);

        // The cross product with +z turns the direction a quarter turn: (1,0,0) becomes (0,-1,0).
        Vector3 ortogonalVectorToMovementDirection = Vector3.Cross(movementDirectionVector, rotationVector);

        float timer = 0;

        while (!transitionIsFinished)
        {
            if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Completed || LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
            {
                timer = timer + Time.deltaTime;
            }

            float lerpFactor = timer / transitionDuration;

            if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead)
            {
                transitionIsFinished = true;
                yield return null;
            }

            if (positionShouldTransit)
            {
                myText.rectTransform.position = Vector2.Lerp(beginingPositionOnScreen, endPositionOnScreen, poisitonChangeAnimationCureve.Evaluate(lerpFactor));

            }

            // Added on top of the position set just above, so the swing rides along the straight
            // path.
            if(orthogonalDisplacement)
            {
                myText.rectTransform.position = myText.rectTransform.position + ortogonalVectorToMovementDirection * maxOrthogonaleDisplacement * maxOrthogonaleDisplacementAnimationCurve.Evaluate(lerpFactor);
            }

            if (colorShouldTransit)
            {
                myText.color = Color.Lerp(startingColor, endColor, colorChangeAnimationCurve.Evaluate(lerpFactor));
                //update the color also for the child element
                if(myText.gameObject.transform.childCount > 0)
                {
                    Color targetChildImageColor = myText.gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color;
                  myText.gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(targetChildImageColor.r, targetChildImageColor.g, targetChildImageColor.b, myText.color.a);
                }
            }


            if (sizeShouldTransit)
            {
                myText.fontSize = (int)Math.Floor(Mathf.Lerp(beginingSize, endSize, sizeChangeAnimationCurve.Evaluate(lerpFactor)));
            }



            if (timer >= transitionDuration)
            {
                transitionIsFinished = true;
            }

            // Runs only when the timer runs out; a flyer ended by Dead does not update
            // currentScore.
            if (timer >= transitionDuration)
                UpdateCurrentScore(LocalGameManager.Singleton.ScoreThisRun);

            yield return null;
        }

        Destroy(newTextGameObject);


        if (showPermanentMultiplyer)
        {
            if (isMultiplyer(myText.text))
            {
                multiplyerUIImageBase.SetMultiplyer((int)ScoreManager.Singleton.currentMultiplayer);
            }
        }

        yield break;
    }

    /// <summary>
    /// Same animation as the screen-space spawnText with swing, but the timer advances in every
    /// state and Dead does not end it. Used for the death split.
    /// </summary>
    public IEnumerator spawnTextInAnyState(string whatToWrite,
                                    float transitionDuration,
                                    Vector2 beginingPositionOnScreen,
                                    Vector2 endPositionOnScreen,
                                    AnimationCurve poisitonChangeAnimationCureve,
                                    float maxOrthogonaleDisplacement,
                                    AnimationCurve maxOrthogonaleDisplacementAnimationCurve,
                                    Color startingColor,
                                    Color endColor,
                                    AnimationCurve colorChangeAnimationCurve,
                                    float beginingSize,
                                    float endSize,
                                    AnimationCurve sizeChangeAnimationCurve)
    {



        bool transitionIsFinished = false;

        GameObject newTextGameObject = Instantiate(textPrefab, transform.gameObject.transform, false);
        newTextGameObject.name = whatToWrite;

        Text myText = newTextGameObject.GetComponent<Text>();
        myText.text = whatToWrite;
        myText.color = startingColor;
        myText.fontSize = (int)Math.Floor(beginingSize);
        myText.rectTransform.position = beginingPositionOnScreen;

        bool colorShouldTransit = true;
        bool sizeShouldTransit = true;
        bool positionShouldTransit = true;
        bool orthogonalDisplacement = true;

        if (beginingPositionOnScreen == endPositionOnScreen)
        {
            positionShouldTransit = false;
        }

        if (beginingSize == endSize)
        {
            sizeShouldTransit = false;
        }

        if (startingColor == endColor)
        {
            colorShouldTransit = false;
        }

        if (maxOrthogonaleDisplacement == 0)
        {
            orthogonalDisplacement = false;
        }


        Vector3 movementDirectionVector = (endPositionOnScreen - beginingPositionOnScreen).normalized;

        Vector3 rotationVector = new Vector3(0, 0, 1);

        Vector3 ortogonalVectorToMovementDirection = Vector3.Cross(movementDirectionVector, rotationVector);

        float timer = 0;

        while (!transitionIsFinished)
        {

                // No state check, so this animation keeps running while the player is dead.
                timer = timer + Time.deltaTime;


            float lerpFactor = timer / transitionDuration;


            if (positionShouldTransit)
            {
                myText.rectTransform.position = Vector2.Lerp(beginingPositionOnScreen, endPositionOnScreen, poisitonChangeAnimationCureve.Evaluate(lerpFactor));

            }

            if (orthogonalDisplacement)
            {
                myText.rectTransform.position = myText.rectTransform.position + ortogonalVectorToMovementDirection * maxOrthogonaleDisplacement * maxOrthogonaleDisplacementAnimationCurve.Evaluate(lerpFactor);
            }

            if (colorShouldTransit)
            {
                myText.color = Color.Lerp(startingColor, endColor, colorChangeAnimationCurve.Evaluate(lerpFactor));
            }


            if (sizeShouldTransit)
            {
                myText.fontSize = (int)Math.Floor(Mathf.Lerp(beginingSize, endSize, sizeChangeAnimationCurve.Evaluate(lerpFactor)));
            }



            if (timer >= transitionDuration)
            {
                transitionIsFinished = true;
            }
            yield return null;
        }

        Destroy(newTextGameObject);


        if (showPermanentMultiplyer)
        {
            if (isMultiplyer(myText.text))
            {
                multiplyerUIImageBase.SetMultiplyer((int)ScoreManager.Singleton.currentMultiplayer);
            }
        }

        yield break;
    }



    /// <summary>
    /// Player-space praise text. The object and its name exist during the delay, so duplicate
    /// checks already block repeats then.
    /// </summary>
    public IEnumerator spawnText(string whatToWrite,
                                 float transitionDuration,
                                 float transitionDely,
                                 Vector2 beginingBasedOnPlayerPos,
                                 Vector2 DirectionWhichItshouldMoveTo,
                                 float movementSpeed,
                                 Color startingColor,
                                 Color endColor,
                                 AnimationCurve colorChangeAnimationCurve,
                                 float beginingSize,
                                 float endSize,
                                 AnimationCurve sizeChangeAnimationCurve)
    {

        bool transitionIsFinished = false;

        GameObject newTextGameObject = Instantiate(textPrefab, transform.gameObject.transform, false);
        newTextGameObject.name = whatToWrite;

        Text myText = newTextGameObject.GetComponent<Text>();

        // A delay of exactly 0 skips the wait.
        if (transitionDely != 0)
        {
            float delayLoopTimer = 0;
            float checkingFrequency = transitionDely / 4;

            // The counter grows by a quarter of the delay per check, and only while the state is
            // Completed or Flying, so any other state holds the delay. With a delay of 1.0 the
            // counter reaches exactly 1.0 after four steps and passes the <= test once more, so
            // the loop exits after a fifth wait of about 1.25 seconds. A negative delay skips the
            // loop.
            while (delayLoopTimer <= transitionDely)
            {
                if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Completed || LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
                {
                    delayLoopTimer = delayLoopTimer + checkingFrequency; ;
                }

                // Dying during the delay removes the object and ends the coroutine without showing
                // the text.
                if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead)
                {
                    Destroy(newTextGameObject);
                    yield break;
                }

                yield return new WaitForSeconds(checkingFrequency);
            }
        }

        // The text, color and size are applied only after the delay, so during the wait the prefab
        // shows its own defaults.
        myText.text = whatToWrite;
        myText.color = startingColor;
        myText.fontSize = (int)Math.Floor(beginingSize);
      

        // The offset is added in raw pixels to the player's current screen position.
        myText.rectTransform.position = calculatePlayerScreenPos(PlayerMovement.Singleton.gameObject, CameraManager.singelton.mainCamera.mainCameraReference) + beginingBasedOnPlayerPos;

        bool colorShouldTransit = true;
        bool sizeShouldTransit = true;
        bool positionShouldTransit = true;

        // With speed 0 the text stays where it was first placed and does not follow the player.
        if (movementSpeed == 0)
        {
            positionShouldTransit = false;
        }

        if (beginingSize == endSize)
        {
            sizeShouldTransit = false;
        }

        if (startingColor == endColor)
        {
            colorShouldTransit = false;
        }

        float timer = 0;


        while (!transitionIsFinished)
        {
            if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Completed || LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
            {
                timer = timer + Time.deltaTime;
            }

            float lerpFactor = timer / transitionDuration;

            if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead)
            {
                transitionIsFinished = true;
                yield return null;
            }

            if (positionShouldTransit)
            {
                // Recomputed from the player each frame: offset (0, 50), speed 100, direction (1,
                // 0) and 0.5 seconds give player + (50, 50).
                myText.rectTransform.position = calculatePlayerScreenPos(PlayerMovement.Singleton.gameObject, CameraManager.singelton.mainCamera.mainCameraReference) + beginingBasedOnPlayerPos + timer * movementSpeed * DirectionWhichItshouldMoveTo;
            }

            if (colorShouldTransit)
            {
                myText.color = Color.Lerp(startingColor, endColor, colorChangeAnimationCurve.Evaluate(lerpFactor));
            }


            if (sizeShouldTransit)
            {
                myText.fontSize = (int)Math.Floor(Mathf.Lerp(beginingSize, endSize, sizeChangeAnimationCurve.Evaluate(lerpFactor)));
            }



            if (timer >= transitionDuration)
            {
                transitionIsFinished = true;
            }
            yield return null;
        }

        Destroy(newTextGameObject);


        if (showPermanentMultiplyer)
        {
            if (isMultiplyer(myText.text))
            {
                multiplyerUIImageBase.SetMultiplyer((int)ScoreManager.Singleton.currentMultiplayer);
            }
        }

        yield break;
    }


    /// <summary>
    /// Image praise anchored on the combo text, with delay, travel, fade, scale and rotation.
    /// ManagePraises reaches it through CallAPraisImage.
    /// </summary>
    public IEnumerator spawnImage(string nameOfTheImage, 
                                  GameObject imagePrefab, 
                                  float transitionDuration, 
                                  float transitionDely,
                                  Vector2 beginingBasedOnPlayerPos,
                                  Vector2 DirectionWhichItshouldMoveTo,
                                  float movementSpeed,
                                  Color startingColor,
                                  Color endColor,
                                  AnimationCurve colorChangeAnimationCurve,
                                  Vector2 beginingSize,
                                  Vector2 endSize,
                                  AnimationCurve sizeChangeAnimationCurve,
                                  float startingRotation,
                                  float endRotaiton,
                                  AnimationCurve rotationChange)
    {

        bool transitionIsFinished = false;

        GameObject newImageGameObject = Instantiate(imagePrefab, transform.gameObject.transform, false);
        newImageGameObject.name = nameOfTheImage;
        Image imageRef = newImageGameObject.GetComponent<Image>();


        // Same delay loop as the player-space spawnText, counting in quarters of the delay while
        // Completed or Flying.
        if (transitionDely != 0)
        {
            float delayLoopTimer = 0;
            float checkingFrequency = transitionDely / 4;

            while (delayLoopTimer <= transitionDely)
            {
                if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Completed || LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
                {
                    delayLoopTimer = delayLoopTimer + checkingFrequency; ;
                }

                if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead)
                {
                    Destroy(newImageGameObject);
                    yield break;
                }

                yield return new WaitForSeconds(checkingFrequency);
            }
        }

        imageRef.color = startingColor;
        // Vector2 converts to a Vector3 with z = 0 for localScale.
        imageRef.rectTransform.localScale = beginingSize;

     

        // x becomes a share of the pixel width and y is half the pixel height: x 0.1 on 1920x1080
        // gives (192, 540).
        Vector2 beginingBasedOnPlayerPosFinal = new Vector2(beginingBasedOnPlayerPos.x * CameraManager.singelton.mainCamera.mainCameraReference.pixelWidth,  0.5f * CameraManager.singelton.mainCamera.mainCameraReference.pixelHeight);

        // Start is the combo text's position plus that offset.
        newImageGameObject.transform.position = new Vector2(this.scoreThisComboUI.rectTransform.position.x, scoreThisComboUI.rectTransform.position.y) + beginingBasedOnPlayerPosFinal;

        


        imageRef.rectTransform.rotation = Quaternion.Euler(0, 0, startingRotation);

        bool colorShouldTransit = true;
        bool sizeShouldTransit = true;
        bool positionShouldTransit = true;
        bool rotationShouldTransit = true;

        if (movementSpeed == 0)
        {
            positionShouldTransit = false;
        }

        if (beginingSize == endSize)
        {
            sizeShouldTransit = false;
        }

        if (startingColor == endColor)
        {
            colorShouldTransit = false;
        }

        if(startingRotation == endRotaiton)
        {
            rotationShouldTransit = false;
        }

        float timer = 0;



        while (!transitionIsFinished)
        {
            if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Completed || LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
            {
                timer = timer + Time.deltaTime;
            }

            float lerpFactor = timer / transitionDuration;

            if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead)
            {
                transitionIsFinished = true;
                yield return null;
            }

            if (positionShouldTransit)
            {
                // Re-anchored on the combo text each frame, so the image follows it while moving
                // along its direction.
                imageRef.rectTransform.position = new Vector2(this.scoreThisComboUI.rectTransform.position.x, scoreThisComboUI.rectTransform.position.y) + beginingBasedOnPlayerPosFinal + timer * movementSpeed * DirectionWhichItshouldMoveTo;
            }

            if (colorShouldTransit)
            {
                imageRef.color = Color.Lerp(startingColor, endColor, colorChangeAnimationCurve.Evaluate(lerpFactor));
            }


            if (sizeShouldTransit)
            {
                imageRef.rectTransform.localScale = Vector2.Lerp(beginingSize, endSize, sizeChangeAnimationCurve.Evaluate(lerpFactor));
            }

            if(rotationShouldTransit)
            {
                float rotationValue = Mathf.Lerp(startingRotation, endRotaiton, rotationChange.Evaluate(lerpFactor));
                // Rotation is interpolated as an angle, so 0 to 350 turns the long way around
                // through 175.
                imageRef.rectTransform.rotation = Quaternion.Euler(0, 0, rotationValue);
            }


            if (timer >= transitionDuration)
            {
                transitionIsFinished = true;
            }
            yield return null;
        }

        Destroy(newImageGameObject);


        if (showPermanentMultiplyer)
        {
            // The name is still readable because Destroy takes effect at the end of the frame.
            if (isMultiplyer(newImageGameObject.name))
            {
                multiplyerUIImageBase.SetMultiplyer((int)ScoreManager.Singleton.currentMultiplayer);
            }
        }

        yield break;
    }



    /// <summary>
    /// Image flyer between two absolute positions with a sideways swing, used for the multiplier
    /// flyers.
    /// </summary>
    public IEnumerator spawnImage(string nameOfTheImage, 
                                  GameObject imagePrefab, 
                                  float transitionDuration, 
                                  float transitionDely,
                                  Vector2 beginingPositionOnScreen,
                                  Vector2 endPositionOnScreen,
                                  AnimationCurve poisitonChangeAnimationCureve,
                                  float maxOrthogonaleDisplacement,
                                  AnimationCurve maxOrthogonaleDisplacementAnimationCurve,
                                  Color startingColor, 
                                  Color endColor, 
                                  AnimationCurve colorChangeAnimationCurve,
                                  Vector2 beginingSize, 
                                  Vector2 endSize, 
                                  AnimationCurve sizeChangeAnimationCurve,
                                  float startingRotation,
                                  float endRotaiton,
                                  AnimationCurve rotationChange)
    {
        

        bool transitionIsFinished = false;

        GameObject newImageGameObject = Instantiate(imagePrefab, transform.gameObject.transform, false);
        newImageGameObject.name = nameOfTheImage;
        Image imageRef =  newImageGameObject.GetComponent<Image>();


        // Same quarter-step delay loop; Dead during it destroys the image and ends the coroutine.
        if (transitionDely != 0)
        {
            float delayLoopTimer = 0;
            float checkingFrequency = transitionDely / 4;

            while (delayLoopTimer <= transitionDely)
            {
                if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Completed || LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
                {
                    delayLoopTimer = delayLoopTimer + checkingFrequency; ;
                }

                if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead)
                {
                    Destroy(newImageGameObject);
                    yield break;
                }

                yield return new WaitForSeconds(checkingFrequency);
            }
        }

        imageRef.color = startingColor;
        imageRef.rectTransform.localScale = beginingSize;
        // The start values are applied only after the delay, so the prefab keeps its defaults
        // during the wait.
        imageRef.rectTransform.position = beginingPositionOnScreen;
        imageRef.rectTransform.rotation = Quaternion.Euler(0, 0, startingRotation);

        // The direction is fixed at spawn from begin to end; equal ends give a zero vector and no
        // swing.
        Vector3 movementDirectionVector = (endPositionOnScreen - beginingPositionOnScreen).normalized;

        Vector3 rotationVector = new Vector3(0, 0, 1);

        Vector3 ortogonalVectorToMovementDirection = Vector3.Cross(movementDirectionVector, rotationVector);

        bool colorShouldTransit = true;
        bool sizeShouldTransit = true;
        bool positionShouldTransit = true;
        bool rotationShouldTransit = true;
        bool orthogonalDisplacement = true;

        if (beginingPositionOnScreen == endPositionOnScreen)
        {
            positionShouldTransit = false;
        }

        if (beginingSize == endSize)
        {
            sizeShouldTransit = false;
        }

        if (startingColor == endColor)
        {
            colorShouldTransit = false;
        }

        if (maxOrthogonaleDisplacement == 0)
        {
            orthogonalDisplacement = false;
        }

        if (startingRotation == endRotaiton)
        {
            rotationShouldTransit = false;
        }

        float timer = 0;



        while (!transitionIsFinished)
        {
            if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Completed || LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
            {
                timer = timer + Time.deltaTime;
            }



            float lerpFactor = timer / transitionDuration;


            if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead)
            {
                transitionIsFinished = true;
                yield return null;
            }
            if (positionShouldTransit)
            {
                imageRef.rectTransform.position = Vector2.Lerp(beginingPositionOnScreen, endPositionOnScreen, poisitonChangeAnimationCureve.Evaluate(lerpFactor));
            }

            if (orthogonalDisplacement)
            {
                // Applied after the straight-line position so the swing adds to it.
                imageRef.rectTransform.position = imageRef.rectTransform.position + ortogonalVectorToMovementDirection * maxOrthogonaleDisplacement * maxOrthogonaleDisplacementAnimationCurve.Evaluate(lerpFactor);
            }

            if (colorShouldTransit)
            {
                imageRef.color = Color.Lerp(startingColor, endColor, colorChangeAnimationCurve.Evaluate(lerpFactor));
            }


            if (sizeShouldTransit)
            {
                imageRef.rectTransform.localScale = Vector2.Lerp(beginingSize, endSize, sizeChangeAnimationCurve.Evaluate(lerpFactor));
            }

            if (rotationShouldTransit)
            {
                float rotationValue = Mathf.Lerp(startingRotation, endRotaiton, rotationChange.Evaluate(lerpFactor));
                imageRef.rectTransform.rotation = Quaternion.Euler(0, 0, rotationValue);
            }


            if (timer >= transitionDuration)
            {
                transitionIsFinished = true;
            }
            yield return null;
        }

        Destroy(newImageGameObject);


        if(showPermanentMultiplyer)
        {
            // The multiplier flyers use the style's nameOfTheImage here, so SetMultiplyer runs
            // only if that name is exactly "2x", "3x" or "4x".
            if(isMultiplyer(newImageGameObject.name))
            {
                multiplyerUIImageBase.SetMultiplyer((int)ScoreManager.Singleton.currentMultiplayer);
            }
        }

        yield break;
    }



    /// <summary>
    /// Tweens a Text color from its current color to targetColor over counted time, pausing outside
    /// Completed and Flying.
    /// </summary>
    public IEnumerator changeTextColor(Text effectedTextRef, Color targetColor, float colorChangeDuration, AnimationCurve transitionAnimationCurve)
    {

        bool transitionIsFinished = false;
        float timer = 0;

        // Captured once at the start, so later outside changes to the color are overwritten by the
        // tween.
        Color beginingColor = effectedTextRef.color;

        while (!transitionIsFinished)
        {
            // The timer advances only while Completed or Flying, so other states hold the color
            // change.
            if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Completed || LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
            {
                timer = timer + Time.deltaTime;
            }

            float transitionValue = timer / colorChangeDuration;

            // Writes before the exit check, so one step is applied even on the frame the tween
            // ends early.
            effectedTextRef.color = Color.Lerp(beginingColor, targetColor, transitionAnimationCurve.Evaluate(transitionValue));

            // The early exit tests scoreThisComboUI, not effectedTextRef, so hiding the combo text
            // stops every running tween.
            if(LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead || scoreThisComboUI.gameObject.activeSelf == false)
            {
                transitionIsFinished = true;
                yield break;
            }

            if (timer >= colorChangeDuration)
            {
                transitionIsFinished = true;

            }

            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// Lets you call a list of IEnumerators, listed in listENumerators, the first call waits for a first delay, the other ones have a delay of delayBetweenEachMessages.
    /// </summary>
    /// <param name="textsToSpawn"></param>
    /// <param name="firstDelay"></param>
    /// <param name="delayBetweenEachMessages"></param>
    /// <returns></returns>
    public IEnumerator spawnGenericListOfTextWithDelay(List<IEnumerator> textsToSpawn, float firstDelay, float delayBetweenEachMessages)
    {
        

        // An empty list ends at once, without waiting firstDelay.
        if(textsToSpawn.Count == 0)
        {
            yield break;
        }

        // WaitForSeconds uses scaled game time and ignores the player state. With three items,
        // firstDelay 1 and spacing 0.5, the starts come at 1, 1.5 and 2, and the routine ends at
        // 2.5.
        yield return new WaitForSeconds(firstDelay);
        foreach(IEnumerator coroutin in textsToSpawn)
        {
            // Each item is started as its own coroutine and is not awaited, so long items overlap
            // with the next.
            StartCoroutine(coroutin);
            yield return new WaitForSeconds(delayBetweenEachMessages);
        }

        yield break;
    }

    /// <summary>
    /// Updates the current score. fir evrytime a new Combo endss.
    /// </summary>
    /// <param name="newCurrentScore"></param>
    public void UpdateCurrentScore(int newCurrentScore)
    {
        // A negative score clears the text and hides the first child; zero or more shows both. The
        // object needs at least one child.
        if (newCurrentScore < 0)
        {
            currentScore.text = string.Empty;
            currentScore.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            currentScore.text = newCurrentScore.ToString();
            currentScore.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    #endregion
}
