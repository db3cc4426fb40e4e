/*
 * Drives the game's audio mixers every frame from the settings sliders and the player's flight
 * state. Update first writes the master, menu-button and menu volumes through mixerVolumeCurve.
 * Only while in flight and Flying does it go further: it derives speed, dive and input factors
 * from PlayerMovement and proximity from PlayerProximeter. It then writes wind volume directly and
 * eases the equalizer gain and pitch of windMixer toward their targets. The factor fields are
 * written by the Calculate*Factor methods and read by the later calculations in the same frame, so
 * they must run first. Score sounds are spaced by scoreTimer, and one-shot playback goes through
 * shared AudioSources.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager_02 : MonoBehaviour
{
    //########################################################################################################
    #region Variables
    //z Singleton
    static AudioManager_02 singleton;

    //z Control-relevant:
    float speedFactor;
    float diveFactor;
    /// <summary>
    /// Is 0.5 with no input and grows with input magnitude; CalculateWindPitch turns it back into
    /// that magnitude.
    /// </summary>
    float yawFactor;

    //z EqualizerGain-variables
    float defaultEQFrequencyGain;
    
    //z Score-variables
    float scoreTimer;

    [Header("Mixers")]
    [Tooltip("This curves specifies the minimum and maximum dB-value that can be set for audiomixers by using the Audio-Settings sliders. It also specifies how the dB-values are calculated depending on the slider values.")]
    [SerializeField] public AnimationCurve mixerVolumeCurve;    //cr how is dB translated to slidervalues?

    [Tooltip("Assign windMixer here.")]
    [SerializeField] AudioMixer windMixer;
    [Tooltip("Assign MasterMixer here.")]
    [SerializeField] public AudioMixer masterMixer;

    [Tooltip("Assign an AudioSource that will be used to play all one shots.")]
    [SerializeField] AudioSource oneShotAudioSource;
    [Tooltip("Assign an AudioSource that will be used to play the score sounds.")]
    [SerializeField] AudioSource scoreAudioSource;
    [Tooltip("Assign an AudioSource that will be used to play the portal sounds.")]
    [SerializeField] public AudioSource portalAudioSource;
    [Tooltip("Assign an AudioSource that will be used to play the portal proximity sounds.")]
    [SerializeField] public AudioSource portalProximityAudioSource;
    [Tooltip("Assign an AudioSource that will be used to play the button sounds.")]
    [SerializeField] public AudioSource menuButtonAudioSource;

    [Header("One-Shot Sound Libraries")]
    public OneShotLibrary oneShotLibrary = new OneShotLibrary();
    public UILibrary uILibrary = new UILibrary();

    [Header("Sound-Feedback Settings")]
    [SerializeField] SpeedFeedback speedFeedback = new SpeedFeedback();
    [SerializeField] InputFeedback inputFeedback = new InputFeedback();
    [SerializeField] ProximityFeedback proximityFeedback = new ProximityFeedback();
    [SerializeField] ScoreFeedback scoreFeedback = new ScoreFeedback();

    /// <summary>
    /// Pitch units per second that ApplyWindPitch may move; 0.5 at 50 frames per second moves 0.01
    /// per frame.
    /// </summary>
    [SerializeField][Range(0f, 5f)]
    [Tooltip("How fast can the windsound's pitch change?")]
    float pitchSmoothingSpeed = 0.5f;   //pitchSpeed change is equal for increasing and decreasing pitch

    /// <summary>
    /// Read-only; it stays null until some instance's Awake has run.
    /// </summary>
    public static AudioManager_02 Singleton
    {
        get
        {
            return singleton;
        }
    }
    #endregion

    //########################################################################################################
    #region Classes
    [System.Serializable] public class OneShotLibrary
    {
        [Tooltip("Assign Portal Sound here")]
        public AudioClip portalSound;
        [Tooltip("Assign Crash Sound here")]
        public AudioClip crashSound;
        [Tooltip("Assign Crash Sound here")]
        public AudioClip runComplete;
        [Tooltip("Assign Crash Sound here")]
        public AudioClip resetPlayer;

        [Header("Score and Multiplyer")]
        [Tooltip("Assign comboComplete Sound here")]
        public AudioClip comboComplete;
        [Tooltip("Assign multiplyerX2 Sound here")]
        public AudioClip multiplyerX2;
        [Tooltip("Assign multiplyerX3 Sound here")]
        public AudioClip multiplyerX3;
        [Tooltip("Assign multiplyerX4 Sound here")]
        public AudioClip multiplyerX4;

        [Header("Praises")]
        [Tooltip("Assign 'Awesome' Sound here")]
        public AudioClip awesomeAudio;
        [Tooltip("Assign 'Godlike' Sound here")]
        public AudioClip godlikeAudio;
        [Tooltip("Assign 'Holy Shit' Sound here")]
        public AudioClip holyshitAudio;

    }

    [System.Serializable] public class UILibrary
    {
        [Tooltip("Assign Button Select Sound here")]
        public AudioClip buttonSelect;
        [Tooltip("Assign Button Confirm Sound here")]
        public AudioClip buttonConfirm;
        [Tooltip("Assign Gallery Slide Sound here")]
        public AudioClip gallerySlide;
    }

    /// <summary>
    /// The volume span at full factor is maxAdditionalVolumeForSpeed minus defaultWindVolume, which
    /// is 40 - (-30) = 70 dB with the defaults. The two effect values act as weights of a weighted
    /// average in CalculateAdditionalWindVolume.
    /// </summary>
    [System.Serializable] public class SpeedFeedback
    {
        [Tooltip("What's the lowest the Windvolume can get, in dB?")]
        [Range(-80f,20f)] public float defaultWindVolume = -30f  ;    //in dB

        [Tooltip("What's the loudest the Wind can get through speed-feedback, in dB?")]
        [Range(0f, 100f)] public float maxAdditionalVolumeForSpeed = 40f  ;    //in dB

        [Tooltip("How are speed and dive-angle (x-axis) translated to volume (y-axis)?")]
        public AnimationCurve volumeBuildUp = AnimationCurve.Linear(0, 0, 1, 1)   ;    //cr how is volume created?

        [Tooltip("How much does the player's speed affect the wind-volume?")]
        [Range(0f,1f)] public float speedEffectOnVolume = 0.5f   ;    //cr what's the influence of speed on volume?

        [Tooltip("How much does diving/flying up affect the wind-volume?")]
        [Range(0f, 1f)] public float diveEffectOnVolume = 1f     ;    //cr what's the influence of diving on volume?
    }

    /// <summary>
    /// defaultWindPitch is the resting pitch that ApplyWindPitch adds to.
    /// maxAdditionalPitchForInput is multiplied by the input magnitude in CalculateWindPitch.
    /// </summary>
    [System.Serializable] public class InputFeedback
    {
        [Tooltip("Min and Max Pitch that the Windsound will be played at. Pitch is determined by player flying curves")]
        [Range(0f, 2f)] public float defaultWindPitch = 1f;
        [Tooltip("Min and Max Pitch that the Windsound will be played at. Pitch is determined by player flying curves")]
        [Range(0f, 2f)] public float maxAdditionalPitchForInput = 0.4f;
    }

    /// <summary>
    /// eQFrequencyGainCurve shapes proximity before additionalEQFrequency scales it.
    /// maxAdditionalPitchForProximity scales proximity linearly, without a curve.
    /// </summary>
    [System.Serializable] public class ProximityFeedback
    {
        [Tooltip("How is proximity (x-axis) translated to EQFrequencyGain (y-axis)?")]
        public AnimationCurve eQFrequencyGainCurve;

        [Tooltip("How much additional pitch does the windsound get at full proximity?")]
        [Range(-1f, 1f)] public float maxAdditionalPitchForProximity = 0.4f;

        [Tooltip("How much will the Equalizer Frequency Gain be influenced at full proximity?")]
        [Range(-1f,2f)] public float additionalEQFrequency = 1f;

        [Tooltip("How fast can the windsound's eQFrequencyGain change?")]
        public float eQFrequencyGainSmoothingSpeed = 0.5f;
    }

    /// <summary>
    /// PlayScoreFeedback subtracts the two speeds from 1 to get the seconds between score sounds.
    /// With the defaults 0.01 and 0.1, that is 0.99 s and 0.9 s.
    /// </summary>
    [System.Serializable] public class ScoreFeedback
    {
        [Tooltip("How is proximity (x-axis) translated into scoreSpeed (y-axis)?")]
        public AnimationCurve scoreSpeedCurve;

        [Tooltip("Assign Score Sound here")]
        public AudioClip scoreSound;

        [Tooltip("At minimum/maximum proximity, how fast are the score-sound-bits played?")]
        [Range(0.8f, 1f)] public float minScoreSoundSpeed = 0.01f;
        [Tooltip("At minimum/maximum proximity, how fast are the score-sound-bits played?")]
        [Range(0.8f, 1f)] public float maxScoreSoundSpeed = 0.1f;

        [Tooltip("How loud is the score sound?")]
        [Range(0f, 1f)] public float scoreVolume = 1f;
    }
    #endregion

    //########################################################################################################
    #region Built-In Methodes
    void Awake()
    {
        // A newer instance takes over: Destroy on the stored reference removes the earlier
        // AudioManager_02 component, not its GameObject.
        if (singleton != null)
        {
            Destroy(singleton);
        }

        singleton = this;
    }
    void Start()
    {
        // The pitch is reset to its resting value, then the mixer's current equalizer gain is
        // captured as the baseline. The non-flying branch of Update and ApplyWindEqualizer both
        // use that baseline.
        windMixer.SetFloat("pitch",
            inputFeedback.defaultWindPitch);

        windMixer.GetFloat("equalizerFrequencyGain",
                            out defaultEQFrequencyGain);
    }

    void Update()
    {
        // These settings-driven volumes update on every frame, in menus too, so slider changes
        // take effect at once.
        UpdateMasterMixer();
        UpdateMenuButtonMixer();
        UpdateMenuSounds();

        // Outside flight nothing below runs, so the wind parameters keep whatever values they had
        // last.
        if (!GlobalGameManager.InFlight()) 
        { 
            return; 
        }

        // PlayScoreFeedback does its own checks for the Flying state and zen mode.
        PlayScoreFeedback();

        if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying)
        {
            // Both factors must be fresh before CalculateAdditionalWindVolume and
            // CalculateWindPitch read them below.
            CalculateSpeedAndDiveFactors();
            CalculateYawFactor();

            ApplyWindVolume(
                CalculateAdditionalWindVolume());

            ApplyWindEqualizer(
                CalculateWindEqualizerGain(),
                proximityFeedback.eQFrequencyGainSmoothingSpeed);
            // Input pitch and proximity pitch are summed into one additional pitch on top of
            // defaultWindPitch.
            ApplyWindPitch(
                CalculateWindPitch() + CalculateWindPitchProximity(),
                pitchSmoothingSpeed);
        }
        else
        {
            // -80 dB silences the wind. The equalizer gain snaps to the baseline instead of
            // easing, so the next flight starts from it.
            windMixer.SetFloat("volume", -80f);
            windMixer.SetFloat("equalizerFrequencyGain", defaultEQFrequencyGain);
        }
        }
    #endregion

    //########################################################################################################
    #region Public Methods

    public void UpdateMasterMixer()
    {
        // The slider value becomes dB through mixerVolumeCurve and is written to the exposed
        // parameter of masterMixer.
        masterMixer.SetFloat("masterVolume",
            mixerVolumeCurve.Evaluate(
                SettingsManager.Singleton.GetMasterVolume()));
    }
    public void UpdateMenuButtonMixer()
    {
        masterMixer.SetFloat("menuButtonMixerVolume",
            mixerVolumeCurve.Evaluate(
                SettingsManager.Singleton.GetMenuVolume()));
    }

    //----------------------------------------------------------------------------------------------------------
    #region OneShot-Methods

    public void PlayOneShot(AudioClip audioClip)
    {
        // Without an assigned source this overload returns without playing anything.
        if (oneShotAudioSource == null)
        {
            return;
        }

        //these 2 lines ensure correct pitch
        oneShotAudioSource.pitch = 1f;
        oneShotAudioSource.PlayOneShot(audioClip);
    }

    public void PlayOneShot(AudioClip audioClip, float volume, float pitch)
    {
        oneShotAudioSource.pitch = 1f;  //ensure correct pitch
        oneShotAudioSource.loop = false;
        oneShotAudioSource.clip = audioClip;
        // Pitch is a property of the shared source and stays set after the call, which is why the
        // first overload resets it to 1. Volume scales only this one shot.
        oneShotAudioSource.pitch = pitch;
        oneShotAudioSource.PlayOneShot(audioClip, volume);
    }

    /// <summary>
    /// Same steps as the overload above, but on a caller-given source; PlayScoreFeedback uses it
    /// with scoreAudioSource.
    /// </summary>
    public void PlayOneShot(AudioClip audioClip, 
        AudioSource customAudioSource,
        float volume, float pitch)
    {
        customAudioSource.pitch = 1f;   //ensure correct pitch
        customAudioSource.loop = false;
        customAudioSource.clip = audioClip;
        customAudioSource.pitch = pitch;
        customAudioSource.PlayOneShot(audioClip, volume);
    }
    #endregion
    #endregion

    //########################################################################################################
    #region Private Methods

    private void CalculateSpeedAndDiveFactors()
    {
        //cr Speed-Factor
        speedFactor = Mathf.InverseLerp(
            PlayerMovement.Singleton.forwardSpeedLimits.min,
            PlayerMovement.Singleton.forwardSpeedLimits.max,
            PlayerMovement.Singleton.currentSpeed);

        //cr DiveFlying-Factor
        diveFactor = Vector3.Dot(
            PlayerMovement.Singleton.gameObject.transform.forward, //vector from character to forward
            Vector3.up
            );

        // The dot product of forward and up runs from -1 to 1, and this maps it so that pointing
        // straight down gives (1+1)/2 = 1. Level flight gives 0.5, and pointing straight up gives
        // 0.
        diveFactor = (-diveFactor + 1f) / 2f;   //0 = min, 1 = max
    }

    private float CalculateAdditionalWindVolume()
    {
        // Weighted average of the two factors. With speedFactor 1, diveFactor 0.5 and weights 0.5
        // and 1, it gives (0.5 + 0.5) / 1.5 ≈ 0.667.
        float tempFactor =
            
            (speedFactor * speedFeedback.speedEffectOnVolume + 
            diveFactor * speedFeedback.diveEffectOnVolume) /
            (speedFeedback.speedEffectOnVolume + speedFeedback.diveEffectOnVolume);

        tempFactor = speedFeedback.volumeBuildUp.Evaluate(tempFactor);

        // The shaped factor scales the full span. With the default linear curve, 0.667 × (40 -
        // (-30)) ≈ 46.7 dB.
        float volume_dB =
            (speedFeedback.maxAdditionalVolumeForSpeed - speedFeedback.defaultWindVolume) * tempFactor;

        return volume_dB;
    }

    private void CalculateYawFactor()
    {
        float inputMagnitude  = new Vector2(
            PlayerMovement.Singleton.horizontalInput, 
            PlayerMovement.Singleton.verticalInput)
            .magnitude;

        // The magnitude is 0 with no input and about 1.414 for a full diagonal, so yawFactor runs
        // from 0.5 up to about 1.207.
        yawFactor = (inputMagnitude + 1f) / 2f;
    }
    private float CalculateWindPitchProximity()
    {
        windMixer.GetFloat("pitch", out float value);

        // Linear in proximity: 0.5 proximity with the default 0.4 gives 0.2 extra pitch.
        float additionalPitch =
            proximityFeedback.maxAdditionalPitchForProximity *
            PlayerProximeter.Singleton.proximityAmount;

        return additionalPitch;
    }
    private float CalculateWindEqualizerGain()
    {
        // This gain is added to the baseline inside ApplyWindEqualizer and is not written to the
        // mixer directly.
        float additionalEQFrequency = 
            proximityFeedback.additionalEQFrequency *
            proximityFeedback.eQFrequencyGainCurve.Evaluate(
            PlayerProximeter.Singleton.proximityAmount);

        return additionalEQFrequency;
    }
    private float CalculateWindPitch()
    {
        // yawFactor * 2 - 1 recovers the input magnitude. Input (1,0) gives 1 and so 0.4 extra
        // pitch with the defaults, while no input gives 0.
        float opposedYawFactor = Mathf.Abs(yawFactor * 2f - 1f);

        float additionalPitch =  
            inputFeedback.maxAdditionalPitchForInput * 
            opposedYawFactor;

        return additionalPitch;
    }

    /// <summary>
    /// The wind slider's volume through mixerVolumeCurve, from the default wind volume up by the
    /// additional volume of speed and dive.
    /// </summary>
    private void ApplyWindVolume(float additionalWindVolume)
    {
        // The three dB terms simply add: a slider mapped to 0 dB, the default -30 and 46.7
        // additional give 16.7 dB.
        windMixer.SetFloat("volume", 
            mixerVolumeCurve.Evaluate(
                SettingsManager.Singleton.GetWindVolume()) + speedFeedback.defaultWindVolume + additionalWindVolume);
    }
    private void ApplyWindPitch(float additionalPitch, float smoothingSpeed)
    {
        // The mixer's current pitch is the starting point, so the smoothing state lives in
        // windMixer rather than in a field.
        windMixer.GetFloat("pitch", out float currentPitch);
        float targetPitch = 
            inputFeedback.defaultWindPitch + additionalPitch;

        // The pitch steps toward the target by smoothingSpeed × deltaTime and is clamped so it
        // never overshoots. From 1.0 toward 1.4 at 0.5 per second with 0.02 s frames, it reaches
        // 1.01. When the value equals the target it is written back unchanged.
        if (currentPitch > targetPitch)
        {
            currentPitch =
                currentPitch -
                smoothingSpeed * Time.deltaTime;

            if (currentPitch <= targetPitch)
            {
                currentPitch = targetPitch;
            }
        }
        else if (currentPitch < targetPitch)
        {
                currentPitch =
                    currentPitch +
                    smoothingSpeed * Time.deltaTime;

                if (currentPitch >= targetPitch)
                {
                    currentPitch = targetPitch;
                }
        }
        windMixer.SetFloat("pitch", currentPitch);
    }
    private void ApplyWindEqualizer(float additionalEQFrequencyGain,
        float smoothingSpeed)
    {
        // Same stepping and clamping as ApplyWindPitch. The target is offset from the baseline
        // captured in Start.
        windMixer.GetFloat("equalizerFrequencyGain", out float currentEQFrequencyGain);
        float targetEQFrequencyGain = 
            defaultEQFrequencyGain + additionalEQFrequencyGain;

        if (currentEQFrequencyGain > targetEQFrequencyGain)
        {
            currentEQFrequencyGain =
                currentEQFrequencyGain -
                smoothingSpeed * Time.deltaTime;

            if (currentEQFrequencyGain <= targetEQFrequencyGain)
            {
                currentEQFrequencyGain = targetEQFrequencyGain;
            }
        }
        else if (currentEQFrequencyGain < targetEQFrequencyGain)
        {
            currentEQFrequencyGain =
                currentEQFrequencyGain +
                smoothingSpeed * Time.deltaTime;

            if (currentEQFrequencyGain >= targetEQFrequencyGain)
            {
                currentEQFrequencyGain = targetEQFrequencyGain;
            }
        }
        windMixer.SetFloat("equalizerFrequencyGain", currentEQFrequencyGain);
    }

    private void PlayScoreFeedback()
    {
        if (LocalGameManager.Singleton.playerState != LocalGameManager.PlayerState.Flying)
        {
            return;
        }

        // In zen mode no score sounds play, and the timer does not advance.
        if (LocalGameManager.Singleton.ZenModus) return;

        scoreTimer += Time.deltaTime;

        int score = ScoreManager.Singleton.scoreThisFrame;

        // The curve's proximity value picks the interval between the two limits. A curve output of
        // 0.5 with the defaults gives a lerp between 0.99 and 0.9, which is 0.945 s.
        float scoreSpeed = Mathf.Lerp(
          1f - scoreFeedback.minScoreSoundSpeed,
          1f - scoreFeedback.maxScoreSoundSpeed,
          scoreFeedback.scoreSpeedCurve.Evaluate(PlayerProximeter.Singleton.proximityAmount));

        // A sound plays only on a frame with score once the interval has passed. Resetting the
        // timer starts the next interval.
        if (score > 0 && scoreTimer >= scoreSpeed &&
            LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Flying) 
        {
            scoreTimer = 0;
            // Volume is scoreVolume times the scoring slider. Pitch is drawn between 0.9 and 1.1
            // for each hit so repeated sounds vary.
            PlayOneShot(scoreFeedback.scoreSound, scoreAudioSource,
            scoreFeedback.scoreVolume * SettingsManager.Singleton.GetScoringVolume(), 
            UnityEngine.Random.Range(0.9f, 1.1f));
        }
    }    
    
    private void UpdateMenuSounds()
    {
        // The menu mixer is audible only in the Menu and Paused states; otherwise it is held at
        // -80 dB.
        if (LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Menu ||
            LocalGameManager.Singleton.playerState == LocalGameManager.PlayerState.Paused)
        {
            // The menu mixer follows the wind volume slider.
            float menuVol = mixerVolumeCurve.Evaluate(SettingsManager.Singleton.GetWindVolume());

            masterMixer.SetFloat("menuMixerVolume", menuVol);
        }
        else
        {
            masterMixer.SetFloat("menuMixerVolume", -80);
        }
    }
    #endregion
}
