/*
 * Scores a run frame by frame from the player's proximity to obstacles, forward speed and
 * surrounding walls, scaled by a multiplier built from a combo-time part plus a praise part. Each
 * Update starts a combo coroutine when proximity appears, recomputes the multiplier from the
 * player state, then flags whether it changed since the last frame. The coroutine sums frame
 * scores into a combo total, reports it to LocalGameManager while flying, and ends the combo after
 * secondsToComboComplete seconds without proximity. One-off bonuses collect in a field and are
 * used up by the next frame score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Singleton for this script
    /// </summary>
    private static ScoreManager singleton;
    /// <summary>
    /// Returns this script, also knonw as Singleton
    /// </summary>
    public static ScoreManager Singleton
    {
        // Null until Awake runs on the first instance.
        get { return singleton; }
    }

    /// <summary>
    /// Multiplies the product of the three curve values; at 60 fps with all curves returning 1 and
    /// a multiplier of 1, one frame yields exactly this value.
    /// </summary>
    [Header("Balancing Parameters")]
    [Tooltip("What should be the score per second when the player is in full proximity at full speed.")]
    [SerializeField]
    public float maxScorePerFrame;

    [HideInInspector] public float scoreAmount;

    [HideInInspector] public float deltaScore;

    [Header("Combo Paramters: ")]
    [Tooltip("How many seconds has the player to be out of combo till the combo score gets saved.")]
    [SerializeField]
    private float secondsToComboComplete;
    [Tooltip("How many seconds should the combo be hold to recieve the maximum multiplyer.")]
    [SerializeField]
    private float secondsToFullMultiplyer;
    /// <summary>
    /// The praise and time parts are summed into currentMultiplayer on every Update while flying.
    /// </summary>
    [HideInInspector] public float baseMultiplyerPraises;
    [HideInInspector] public float baseMultiplyerTime;
    /// <summary>
    /// Filled by AddBonus and added once to the next CalculateFrameScore, then cleared; a bonus
    /// waits until a frame score is calculated.
    /// </summary>
    private float bonousThisFrame;
    private bool comboRunning;
    private float scoreLastFrame;
    /// <summary>
    /// Request flag read and cleared by the running coroutine on its next iteration.
    /// </summary>
    private bool resetCombo;
    /// <summary>
    /// Set when a base part changes; cleared only in a frame where currentMultiplayer did not
    /// change.
    /// </summary>
    [HideInInspector] public bool baseTimeMultiplyerHasChanged;
    [HideInInspector] public bool basePraiseMultiplyerHasChanged;
    /// <summary>
    /// A multiplier of 0 wipes the final score, leaving only the bonus.
    /// </summary>
    [HeaderAttribute("End Level Reward")] [SerializeField] [Tooltip("Reward multiplyer for getting to the end of the Level. Dont leave Multiplyer as 0")]
    public float onRunCompleteRewardMultiplyer;
    [SerializeField] [Tooltip("Reward Bonous for getting to the end of the Level. This value would be added at the top of the value.")]
    public float onRunCompleteRewardBonus;

    [HideInInspector]
    public bool multiplyerHasChanged;
    [HideInInspector]
    public int scoreThisFrame;

    [Header("Score Per Frame Paramters: ")]
    [Tooltip("How is the proximity converted to points?")]
    [SerializeField] private AnimationCurve proximityCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    [Tooltip("How much extra points do you get for flying through tunnels")]
    [SerializeField] private AnimationCurve surroundWallsMultiplyer = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    [Tooltip("How is the speed of the player converted to points?")]
    [SerializeField] private AnimationCurve speedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    /// <summary>
    /// Overwritten on every Update while the player is flying or dead.
    /// </summary>
    [HideInInspector] public float currentMultiplayer = 1f;
    [Tooltip("Relativ to the other time settings of the combo multiplyer, this curve determines the value of the multiplyer over time.")]
    [SerializeField] private AnimationCurve comboMultiplayerOverTime = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    /// <summary>
    /// Previous frame's multiplier, used only for change detection.
    /// </summary>
    private float currentMultiplyerLastValue = 1f;


    [Header("Praise Settings")]
    public PraiseSettings praiseSettings;

    private void Awake()
    {
        // Keeps the first instance; a later duplicate destroys its whole GameObject, including
        // other components on it.
        if (singleton == null)
        {
            singleton = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // When a combo starts, its first iteration runs inside StartCoroutine before
        // ManageComboMultiplyer sets this frame's multiplier; later iterations resume at end of
        // frame, after all three calls.
        ManageCombos();
        ManageComboMultiplyer();
        DetermineMultiplyerChange();
    }

    #region Public Methods

    // used for in game events with score bonus
    public void AddBonus(float amount)
    {
        bonousThisFrame += amount;
    }

    //used fo combo praises
    public void AddBonusToRunScore(float amount)
    {
        // Goes straight to the run score, bypassing the multiplier and the frame-time scaling.
        LocalGameManager.Singleton.AddBonusToRunScore(amount);
    }

    public void SetCurrentMultiplayer(float amount)
    {
        // Adds rather than sets; while flying or dead the next Update overwrites the result.
        currentMultiplayer += amount;
    }

    public void ResetMultiplyer()
    {
        // Time part 1 and praise part 0, so the next flying Update computes 1 + 0 = 1.
        currentMultiplayer = 1f;
        baseMultiplyerPraises = 0f;
        baseMultiplyerTime = 1f;
    }

    public void ResetCombo()
    {
        resetCombo = true;
    }

    public int OnRunCompleteReward(int finalScore)
    {
        // Example: 1000 * 1.5 + 200 = 1700; the cast truncates any fraction.
        return (int)(finalScore * onRunCompleteRewardMultiplyer + onRunCompleteRewardBonus);
    }


    public int ApplyMultiplyer(int currentComboScore)
    {
        // Example: 250 * 1.5 = 375; the multiplier is 0 while dead.
        return (int)(currentComboScore * currentMultiplayer);
    }

    public void IncreasePraisMultiplyer(int amount)
    {
        // Zero is skipped so the change flag is not raised for nothing.
        if (amount != 0)
        {
            basePraiseMultiplyerHasChanged = true;
            baseMultiplyerPraises += amount;
        }

    }

    #endregion

    #region Private Methods

    // main routine of the scoring, gets started when proximity begins and no combo is running.
    private IEnumerator NewCombo()
    {
        // Set first so ManageCombos will not start a second coroutine while this one runs.
        comboRunning = true;
        var comboScore = 0f;
        var comboTimer = 0f;
        var comoboTimeSinceStart = 0f;

        while (comboRunning)
        {
            // A reset ends the combo without calling ComboComplete.
            if (resetCombo)
            {
                resetCombo = false;
                comboRunning = false;
                scoreThisFrame = 0;
                yield break;
            }

            // Proximity while not flying neither scores nor advances the out-of-combo timer.
            if (PlayerProximeter.Singleton.proximityAmount > 0)
            {
                if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
                {
                    // Any proximity restarts the timer, so a combo ends only after an unbroken
                    // stretch without proximity.
                    comboTimer = 0;
                    comoboTimeSinceStart += Time.deltaTime;

                    CalculateCurrentMultiplyer(comoboTimeSinceStart);
                    // Truncated to int before summing, so each frame's fraction is lost: 2.9
                    // counts as 2.
                    scoreThisFrame = (int)CalculateFrameScore(PlayerProximeter.Singleton.proximityAmount, PlayerProximeter.Singleton.numberOfObsteclesInTheSurrondingInPrecent);
                    comboScore += scoreThisFrame;

                    //während wir immer den score loggen wir die aktuelle combo nur wenn man nicht mittendrin stirbt wo man noch nich durch einen trigger erinnert wird
                    // verhindert dass man einen score kriegt wenn man mittendrin stirbt
                    if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
                    {
                        LocalGameManager.Singleton.SetCurrentComboScore(comboScore);
                    }
                }

            }
            else
            {
                // adds a delay to the combos so its only reseted after a few seconds. 
                comboTimer += Time.deltaTime;
                scoreThisFrame = 0;
            }

            // Example: with 2 seconds at 60 fps, about 120 frames without proximity end the combo.
            if (comboTimer >= secondsToComboComplete)
            {
                comboRunning = false;
                scoreThisFrame = 0;
                LocalGameManager.Singleton.ComboComplete();
            }

            // Resumes once per frame after rendering, so the loop runs once per frame.
            yield return new WaitForEndOfFrame();
        }
    }

    // starts the combo coroutine if theres proximity and no currently running combo
    private void ManageCombos()
    {
        // No combos start until the proximeter exists.
        if (PlayerProximeter.Singleton == null)
        {
            return;
        }

        if (PlayerProximeter.Singleton.proximityAmount > 0 && !comboRunning)
        {
            StartCoroutine(NewCombo());
        }
    }

    // used to add the perfect combo time bonus
    private void ManageComboMultiplyer()
    {
        // In any other state currentMultiplayer keeps its last value.
        if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
        {
            currentMultiplayer = baseMultiplyerTime + baseMultiplyerPraises;
        }

        if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Dead)
        {
            currentMultiplayer = 0f;
        }
    }

    // main function for calculating the current score for the frame. 
    public float CalculateFrameScore(float proximityAmount, float numberOfObsteclesInTheSurrondingInPrecent)
    {
        var currentForwardSpeedInPercent = CalculatePlayerSpeedValue();

        scoreAmount = proximityCurve.Evaluate(proximityAmount) * speedCurve.Evaluate(currentForwardSpeedInPercent) * surroundWallsMultiplyer.Evaluate(numberOfObsteclesInTheSurrondingInPrecent);

        // The bonus is added after the multiplier, so it is not multiplied, but it is scaled by
        // the frame-time factor below.
        var score = scoreAmount * maxScorePerFrame * currentMultiplayer + bonousThisFrame;

        resetBonus();

        // scale the score down from frame based to seconds base
        score = score * 60 * Time.deltaTime;

        //calculates the difference of the last score and sets it to the new score.
        deltaScore = CalculateDeltaScore(score, scoreLastFrame);
        // Updated only when a frame score is calculated, so after a gap the delta compares against
        // the last scored frame.
        scoreLastFrame = score;

        return score;
    }

    private float CalculatePlayerSpeedValue()
    {
        if (PlayerMovement.Singleton == null)
        {
            return 0f;
        }

        var player = PlayerMovement.Singleton.gameObject.GetComponent<PlayerMovement>();

        // InverseLerp clamps to 0..1: with min 10, max 30 and speed 25 it gives 0.75.
        return Mathf.InverseLerp(player.forwardSpeedLimits.min, player.forwardSpeedLimits.max, player.currentSpeed);
    }

    private float CalculateDistanceBaseBonus(float bonusAmount, float proximityThreshold, float currentNearestProximity)
    {
        float distancebased = 0;
        if (currentNearestProximity > proximityThreshold)
        {
            // Returns the bonus only when the nearest proximity is strictly above the threshold;
            // equal gives 0.
            distancebased = bonusAmount;
        }
        else
        {
            distancebased = 0;
        }

        return distancebased;
    }

    private void resetBonus()
    {
        bonousThisFrame = 0;
    }

    private float CalculateDeltaScore(float scoreThisFrame, float scoreLastFrame)
    {
        // The parameters hide the fields of the same names, so only the arguments are used.
        return scoreThisFrame - scoreLastFrame;
    }

    private void CalculateCurrentMultiplyer(float comboTime)
    {
        if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
        {
            // Example: 5 seconds into a combo with 10 seconds to full gives 0.5; with the default
            // linear curve the time part rises from 0, not 1.
            var timeNormalized = comboTime / secondsToFullMultiplyer;
            var curvedMultiplyer = comboMultiplayerOverTime.Evaluate(timeNormalized);

            // Exact float comparison; any difference raises the flag.
            if (baseMultiplyerTime != curvedMultiplyer)
            {
                baseTimeMultiplyerHasChanged = true;
            }

            baseMultiplyerTime = curvedMultiplyer;
        }
    }

    // determines if the multiplyer has changed over the last frame.
    private void DetermineMultiplyerChange()
    {
        // Runs after ManageComboMultiplyer, so this frame's recomputed value is compared.
        if (currentMultiplyerLastValue != currentMultiplayer)
        {
            multiplyerHasChanged = true;
        }
        else
        {
            multiplyerHasChanged = false;
            // The base flags stay set while the multiplier keeps changing and clear on the first
            // frame it holds steady.
            baseTimeMultiplyerHasChanged = false;
            basePraiseMultiplyerHasChanged = false;

        }

        currentMultiplyerLastValue = currentMultiplayer;
    }

    #endregion
}
