using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections;
using System.Collections.Generic;
using Steamworks;

/// <summary>
/// This class takes care of gameloop, player state, camera and higher level score manager.
/// </summary>
public class LocalGameManager : MonoBehaviour
{
    #region variables and accesors
    /// <summary>
    /// Set by the first instance to wake; later instances destroy their own GameObject, so other
    /// scripts always reach the first one.
    /// </summary>
    private static LocalGameManager singleton;
    public static LocalGameManager Singleton { get { return singleton; } }

    /// <summary>
    /// Describes the current state of the player in current world game loop
    /// </summary>
    public enum PlayerState { Flying, Paused, Dead, Completed, Menu};
    [HideInInspector]
    public PlayerState playerState = PlayerState.Menu;
    [HideInInspector]
    public PlayerState lastPlayerState = PlayerState.Menu;

    /// <summary>
    /// Holds the state from the end of the previous Update, so lastPlayerState lags playerState by
    /// one frame.
    /// </summary>
    private PlayerState playerStateBuffer;

    #region player reference - management

    /// <summary>
    /// The player prefab.
    /// </summary>
    [Tooltip("The prefab from that the current player will be instantiated.")]
    public GameObject playerPrefab;

    /// <summary>
    /// The player spawn position within the REFcube.
    /// </summary>
    [Tooltip("The spawn position of the player.")]
    public Transform playerSpawnPosition;

    /// <summary>
    /// Current player instance.
    /// </summary>
    [HideInInspector]
    public GameObject player;

    #endregion

    #region camera

    /// <summary>
    /// The player camera.
    /// </summary>
    [Tooltip("The player camera")]
    public CameraManager playerCamManager;

    /// <summary>
    /// The player camera's blur (motion blur/depth of field/vignette)
    /// </summary>
    [Tooltip("The player camera's blur & vignette.")]
    [SerializeField]
    private VignetteAndChromaticAberration playerCameraBlur;

    #endregion

    #region score

    //current player score for this run
    /// <summary>
    /// The score earned in the current run.
    /// </summary>
    private int scoreThisRun = 0;
    /// <summary>
    /// Gets the score earned in the current run.
    /// </summary>
    /// <value>The score earned in the current run.</value>
    public int ScoreThisRun { get { return scoreThisRun; } }

    //player score for the current combo
    /// <summary>
    /// The score earned in the current combo.
    /// </summary>
    private int scoreThisCombo = 0;
    /// <summary>
    /// Gets the score earned in the current combo.
    /// </summary>
    /// <value>The score earned in the current combo.</value>
    public int ScoreThisCombo { get { return scoreThisCombo; } }

    //highscore stuff
    private int bestComboThisRun = 0;
    /// <summary>
    /// Per-run praise flags; all three true together unlocks the Grizzly achievement. ResetPlayer
    /// clears them without going through the setters.
    /// </summary>
    private bool awesomeThisRun = false;
    private bool socloseThisRun = false;
    private bool godlikeThisRun = false;
    private bool newHighscoreThisRun = false;
    /// <summary>
    /// Each setter rechecks all three flags, so the achievement call runs whenever a set lands
    /// while all three are true, including repeated sets.
    /// </summary>
    public bool AwesomeThisRun {
        set { awesomeThisRun = value;
            if (awesomeThisRun && socloseThisRun && godlikeThisRun) {
                SteamIntegration.Singleton.ACH_Grizzly();
            }
        }
    }
    public bool SocloseThisRun {
        set {
            socloseThisRun = value;
            if (awesomeThisRun && socloseThisRun && godlikeThisRun) {
                SteamIntegration.Singleton.ACH_Grizzly();
            }
        }
    }
    public bool GodlikeThisRun {
        set {
            godlikeThisRun = value;
            if (awesomeThisRun && socloseThisRun && godlikeThisRun) {
                SteamIntegration.Singleton.ACH_Grizzly();
            }
        }
    }

    /// <summary>
    /// The factor with that score gets transformed into money.
    /// </summary>
    [Tooltip("The factor with that score gets transformed into money.")]
    [SerializeField]
    private float scoreMoneyFactor;

    /// <summary>
    /// Turns off the UI and the score sounds.
    /// </summary>
    [Tooltip("Turns off the UI and the score sounds.")]
    public bool ZenModus;

    #endregion

    #region overlay UI

    /// <summary>
    /// The overlay canvas for In-flight UI.
    /// </summary>
    [Tooltip("The UI elements for the ingame overlay menus during flight.")]
    public GameObject flightOverlaycanvas;

    /// <summary>
    /// The overlay canvas for Pre-flight UI.
    /// </summary>
    [Tooltip("The UI elements for the ingame overlay menus during main menu.")]
    public GameObject menuOverlayCanvas;

    /// <summary>
    /// The progress updater.
    /// </summary>
    [Tooltip("The Progress Updater for the run stats and player progress.")]
    public OverlayProgressUpdater progressUpdater;

    #endregion

    #region post generation part

    /// <summary>
    /// The main light.
    /// </summary>
    [Tooltip("The main directional light of the scene.")]
    public Light mainLight;

    /// <summary>
    /// The fixed worlds.
    /// </summary>
    [Tooltip("How many worlds out of the fixed and fine map pool does a new player get?")]
    public int fixedWorlds = 0;

    /// <summary>
    /// The fixed world seeds.
    /// </summary>
    [Tooltip("List of approved seeds for new players.")]
    public List<int> fixedWorldSeeds;

    /// <summary>
    /// The level bottom plane.
    /// </summary>
    [Tooltip("Assign level bottom plane here, so other objects can reference it.")]
    public GameObject levelBottomPlane;
    #endregion

    #endregion

    #region initialization
    /// <summary>
    /// A second LocalGameManager destroys its whole GameObject, not just the component.
    /// </summary>
    private void Awake() {
        if (singleton != null) {
            Destroy(this.gameObject);
        } else {
            singleton = this;
        }
    }

    private void Start() {

        //reset stuff
        LoadCurrentWorld();
        // LoadMenu runs after the world is generated and sets the state to Menu, so its
        // ComboComplete call returns early.
        LoadMenu();

        lastPlayerState = PlayerState.Menu;
    }

    #endregion

    #region update

    /// <summary>
    /// Guards PauseTransition so a second toggle during the one-frame wait is dropped instead of
    /// flipping time scale twice.
    /// </summary>
    bool inTogglePause = false;

    /// <summary>
    /// Determines if need to quick reset.
    /// So we can ignore any other collider calls until reset is over.
    /// </summary>
    [HideInInspector]
    public bool quickResetFlag = false;

    #endregion

    /// <summary>
    /// The quick reset flag lives for one frame: set during a frame, it blocks death, completion
    /// and endplane handling until the next Update clears it.
    /// </summary>
    private void Update() {

        if (quickResetFlag) quickResetFlag = false;

        // Input is judged against the state from the previous frame, so a key press in the same
        // frame the state changed is judged by the old state.
        lastPlayerState = playerStateBuffer;

        GetInput();

        playerStateBuffer = playerState;
    }

    #region Higher level score management (more stuff than score?  )

    /// <summary>
    /// Sets the current displayed combo score so that score can get updated in UI.
    /// </summary>
    /// <param name="comboScore">Combo score.</param>
    public void SetCurrentComboScore(float comboScore) {
        // Combo updates outside flight are ignored, so a crash or pause freezes the shown combo.
        if (playerState != PlayerState.Flying) return;
        scoreThisCombo = Mathf.RoundToInt(comboScore);
    }

    /// <summary>
    /// Commit combo's score to run's total score.
    /// Resets combo's score to 0.
    /// </summary>
    public void ComboComplete() {
        if (playerState != PlayerState.Flying) return;
        // An empty combo commits nothing and plays no sound.
        if (scoreThisCombo == 0) return;

        //cashier sound when we commit.
        if (!ZenModus) {
            AudioManager_02.Singleton.PlayOneShot(
                AudioManager_02.Singleton.oneShotLibrary.comboComplete,
                SettingsManager.Singleton.GetScoringVolume(), 1f);
        }

        //Steam Worship
        if (scoreThisCombo >= 1000) SteamIntegration.Singleton.ACH_Combo();
        // Thresholds are cumulative: a 10000 combo fires all three combo achievements at once.
        if (scoreThisCombo >= 5000) SteamIntegration.Singleton.ACH_Pathfinder();
        if (scoreThisCombo >= 10000) SteamIntegration.Singleton.ACH_Cheater();

        //reset multiplyer
        ScoreManager.Singleton.ResetMultiplyer();

        //update ui
        UIManager.Singleton.CommitComboScore(scoreThisCombo);

        // Only combos above 1000 are sent to the leaderboard here; CollectPoints sends the best
        // combo regardless.
        if(scoreThisCombo > 1000) SteamIntegration.Singleton.SubmitCombo(scoreThisCombo);

        //handle combos
        if (ScoreThisCombo > bestComboThisRun) bestComboThisRun = scoreThisCombo;

        //commit score
        scoreThisRun += scoreThisCombo;

        // Cleared after being added to the run total so a repeat call cannot count the same combo
        // twice.
        scoreThisCombo = 0;

        //steam worship
        if (scoreThisRun >= 5000) SteamIntegration.Singleton.ACH_Beginner();
        // Run score thresholds are checked on every commit and can fire again on later commits.
        if (scoreThisRun >= 10000) SteamIntegration.Singleton.ACH_Star();
        if (scoreThisRun >= 20000) SteamIntegration.Singleton.ACH_Expert();
        if (scoreThisRun >= 40000) SteamIntegration.Singleton.ACH_Getalife();

        //check for highscore yey
        if (SteamManager.Initialized && GlobalGameManager.currentSaveGame.stats.runCount > 0)
        {
            // With Steam up the leaderboard entry is the reference; the praise shows at most once
            // per run and never on the first run, since runCount is 0 then.
            if(scoreThisRun > SteamIntegration.Singleton.currentHighscoreEntry.m_nScore
                && !newHighscoreThisRun)
            {
                UIManager.Singleton.CallAPraisImage(UIManager.Singleton.stylesLibrary.newHighScore,
                    UIManager.Singleton.firstDelay, 0, false, true);
                newHighscoreThisRun = true;
            }
        }
        else if (GlobalGameManager.currentSaveGame.stats.runCount > 0)
        {
            //local highscore check
            if (scoreThisRun > GlobalGameManager.currentSaveGame.highscore
                && !newHighscoreThisRun) {
                // Offline fallback compares with the saved highscore, which CollectPoints only
                // raises at run end.
                UIManager.Singleton.CallAPraisImage(UIManager.Singleton.stylesLibrary.newHighScore,
                    UIManager.Singleton.firstDelay, 0, false, true);
                newHighscoreThisRun = true;
            }
        }
        
    }

    /// <summary>
    /// Collects the points earned this run for progress and other stuff.
    /// </summary>
    private void CollectPoints() {

        //Progression
        GlobalGameManager.currentSaveGame.progress.UpdateProgression(scoreThisRun);

        //Stats
        GlobalGameManager.currentSaveGame.stats.runCount++;
        // Best values only grow; a lower run leaves them unchanged.
        if(scoreThisRun > GlobalGameManager.currentSaveGame.highscore) {
            GlobalGameManager.currentSaveGame.highscore = scoreThisRun;
        }
        if (bestComboThisRun > GlobalGameManager.currentSaveGame.bestCombo) {
            GlobalGameManager.currentSaveGame.bestCombo = bestComboThisRun;
        }

        // Both scores are submitted every run, even if they are not records.
        SteamIntegration.Singleton.SubmitHighscore(scoreThisRun);
        SteamIntegration.Singleton.SubmitCombo(bestComboThisRun);

        //Save go
        GlobalGameManager.Save();
    }

    /// <summary>
    /// Adds a given amount to the run score.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public void AddBonusToRunScore(float amount) {
        // Bonus goes straight to the run total, bypassing combo and its achievements; e.g. 12.5
        // rounds to 12.
        scoreThisRun += Mathf.RoundToInt(amount);
    }

    #endregion

    #region player run state events

    /// <summary>
    /// Gets called on player run death.
    /// </summary>
    public void OnPlayerDeath() {
        // Ignored during a quick reset so collider hits from the old position cannot end the new
        // run.
        if (quickResetFlag) return;

        //steam worship
        SteamIntegration.Singleton.STAT_Crashes();
        // Uses the uncommitted combo, so the crash loses it for score but can still grant this
        // achievement.
        if(scoreThisCombo >= 10000) SteamIntegration.Singleton.ACH_Greedy();

        playerState = PlayerState.Dead;

        AudioManager_02.Singleton.PlayOneShot(
            AudioManager_02.Singleton.oneShotLibrary.crashSound,
            SettingsManager.Singleton.GetEffectsVolume(), 1f);

        // deathCount is raised only at the end, so the first crash of a save takes this branch:
        // points are saved and the tutorial replaces the normal run end.
        if (GlobalGameManager.currentSaveGame.stats.deathCount < 1)
        {
            CollectPoints();
            TutorialManager.Singleton.FirstCrash();
            SteamIntegration.Singleton.ACH_Spread();
        }
        else if(GlobalGameManager.currentSaveGame.stats.runCount == 10 &&
            GlobalGameManager.currentSaveGame.stats.portalCount < 1)
        {
            // On the tenth run with no portal ever used, the portal tutorial replaces the run end;
            // endplaneCount is raised so OnRunComplete skips it later.
            CollectPoints();
            TutorialManager.Singleton.Portals();
            GlobalGameManager.currentSaveGame.stats.endplaneCount++;
        }
        else
        {
            UIManager.Singleton.OnPLayerDeathAnimation(scoreThisCombo);
            RunEnded();
        }

        // Counted after the branch so the first crash check above sees the old count.
        GlobalGameManager.currentSaveGame.stats.deathCount++;
    }

    /// <summary>
    /// Gets called on player run complete.
    /// </summary>
    public void OnRunComplete() {
        // Skipped during a quick reset, like death.
        if (quickResetFlag) return;

        AudioManager_02.Singleton.PlayOneShot(
            AudioManager_02.Singleton.oneShotLibrary.runComplete,
            SettingsManager.Singleton.GetEffectsVolume(), 1f);

        // The combo is committed while the state is still Flying; after the next line
        // ComboComplete would return early.
        ComboComplete();

        playerState = PlayerState.Completed;

        // The reward is applied to the run score before RunEnded saves it.
        scoreThisRun = ScoreManager.Singleton.OnRunCompleteReward(scoreThisRun);

        //initial tut thingymagic
        if(GlobalGameManager.currentSaveGame.stats.portalCount < 1 &&
            GlobalGameManager.currentSaveGame.stats.endplaneCount < 1)
        {
            // The first completion with no portal or endplane history shows the tutorial instead
            // of ending the run, and its points are not collected.
            TutorialManager.Singleton.Portals();
            GlobalGameManager.currentSaveGame.stats.endplaneCount++;
        }
        else
        {
            RunEnded();
        }

    }

    /// <summary>
    /// Resets the player to the player spawn position.
    /// </summary>
    public void ResetPlayer() {

        // The old player is destroyed before the new one is made so only one exists.
        if (player != null) {
            Destroy(player);
        }

        player = Instantiate(playerPrefab, playerSpawnPosition.transform.position, playerSpawnPosition.transform.rotation);
        PlayerParticles.Singleton.StartParticles();
        ColorGenerator.ColorizePlayer();

        AudioManager_02.Singleton.PlayOneShot(
            AudioManager_02.Singleton.oneShotLibrary.resetPlayer,
            SettingsManager.Singleton.GetEffectsVolume(), 1f);

        //prepare camera for next flight
        playerCamManager.enabled = true;
        // Camera history is cleared so smoothing does not pull from the old flight.
        CameraManager.singelton.ResetCameraHistory();

        //deactivate overlay
        flightOverlaycanvas.SetActive(false);
        
        //reset score
        ScoreManager.Singleton.ResetCombo();
        // All run scoring and per-run flags are zeroed before the state turns Flying, so no stale
        // score is committed into the new run.
        ScoreManager.Singleton.ResetMultiplyer();
        scoreThisCombo = 0;
        scoreThisRun = 0;
        bestComboThisRun = 0;
        UIManager.Singleton.UpdateCurrentScore(scoreThisRun);

        socloseThisRun = false;
        awesomeThisRun = false;
        godlikeThisRun = false;
        newHighscoreThisRun = false;

        //set player state to be flying again
        playerState = PlayerState.Flying;
    }
    
    #endregion
    
    #region world events

    /// <summary>
    /// Resets the player when a world is entered via seed.
    /// </summary>
    public bool resetPlayerOnSeedEnter = true;

    /// <summary>
    /// Applies endplane FX on endplane hit.
    /// </summary>
    [Header("Endplane FX")]
    public bool applyEndplaneFX = true;
    /// <summary>
    /// Endplane FX settings: overlay, volume and pitch fade from max to min over
    /// endplaneEffectDuration seconds.
    /// </summary>
    public ScreenOverlay endplaneOverlay;
    public float endplaneEffectDuration;
    public float minOverlayIntensity;
    public float maxOverlayIntensity;
    public float minAudioVolume;
    public float maxAudioVolume;
    public float minAudioPitch;
    public float maxAudioPitch;
    public AnimationCurve overlayCurve;
    public AnimationCurve volumeCurve;
    public AnimationCurve pitchCurve;

    /// <summary>
    /// Gets called when the player enters the end-of-world-plane (level limit).
    /// </summary>
    public void OnEndPlaneEnter() {
        // Sets the one-frame guard so the death or completion triggered by the world swap in the
        // same frame is ignored.
        if (quickResetFlag) return;
        quickResetFlag = true;

        if (applyEndplaneFX) {
            StartCoroutine(AfterEndplaneFX());
        }

        //steam
        SteamIntegration.Singleton.STAT_ExploredMaps();
        SteamIntegration.Singleton.ACH_Blackout();

        // A fresh world replaces the current one, then the player is moved back to spawn.
        LevelGenerator.Singleton.GenerateLevel(WorldManager.NewWorld());

        AudioManager_02.Singleton.PlayOneShot(
               AudioManager_02.Singleton.oneShotLibrary.portalSound,
               AudioManager_02.Singleton.portalAudioSource,
               SettingsManager.Singleton.GetEffectsVolume(), 1f);

        //save player transform offset
        Vector3 beforeGenerateOffset = player.transform.position - this.playerCamManager.transform.position;
        
        //spawn him
        Vector3 spawnPosition = player.transform.position - beforeGenerateOffset;

        //reset camera
        CameraManager.singelton.ResetCameraHistory();

        //reposition cam
        StartCoroutine(CameraManager.singelton.onPortalEnterAnimation());

        //brute force
        player.transform.position = playerSpawnPosition.position;
        // Transform, rigidbody and movement script are all set because physics or the movement
        // script would otherwise restore the old pose; yaw is zeroed, pitch and roll kept.
        player.GetComponent<Rigidbody>().position = playerSpawnPosition.position;
        player.GetComponent<Rigidbody>().rotation = Quaternion.Euler(player.transform.rotation.eulerAngles.x, 0, player.transform.rotation.eulerAngles.z);
        player.GetComponent<PlayerMovement>().SetPlayerRotation(Quaternion.Euler(player.transform.rotation.eulerAngles.x, 0, player.transform.rotation.eulerAngles.z));
        player.transform.rotation = Quaternion.Euler(player.transform.rotation.eulerAngles.x, 0, player.transform.rotation.eulerAngles.z);

        //colorize player (FX)
        ColorGenerator.ColorizePlayer();

        //clear particles (FX)
        PlayerParticles.Singleton.ClearParticles();
    }

    /// <summary>
    /// Gets called on portal enter.
    /// </summary>
    public void OnPortalEnter() {

        // Unlike the endplane path, no quick reset flag is set here, and the combo is committed
        // after the move.
        SteamIntegration.Singleton.STAT_ExploredMaps();
        SteamIntegration.Singleton.ACH_Cake();

        LevelGenerator.Singleton.GenerateLevel(WorldManager.NewWorld());

        AudioManager_02.Singleton.PlayOneShot(
               AudioManager_02.Singleton.oneShotLibrary.portalSound,
               AudioManager_02.Singleton.portalAudioSource,
               SettingsManager.Singleton.GetEffectsVolume(), 1f);

        //save player transform offset
        Vector3 beforeGenerateOffset = player.transform.position - this.playerCamManager.transform.position;

        //spawn him
        Vector3 spawnPosition = player.transform.position - beforeGenerateOffset;

        //reset camera
        CameraManager.singelton.ResetCameraHistory();

        //reposition cam
        StartCoroutine(CameraManager.singelton.onPortalEnterAnimation());

        //brute force
        player.transform.position = playerSpawnPosition.position;
        player.GetComponent<Rigidbody>().position = playerSpawnPosition.position;
        player.GetComponent<Rigidbody>().rotation = Quaternion.Euler(player.transform.rotation.eulerAngles.x, 0, player.transform.rotation.eulerAngles.z);
        player.GetComponent<PlayerMovement>().SetPlayerRotation(Quaternion.Euler(player.transform.rotation.eulerAngles.x, 0, player.transform.rotation.eulerAngles.z));
        player.transform.rotation = Quaternion.Euler(player.transform.rotation.eulerAngles.x, 0, player.transform.rotation.eulerAngles.z);

        //give points -> commit combo
        ComboComplete();

        //colorize player (FX)
        ColorGenerator.ColorizePlayer();

        //clear particles (FX)
        PlayerParticles.Singleton.ClearParticles();

        //increase portal count in savegame
        GlobalGameManager.currentSaveGame.stats.portalCount++;
    }

    /// <summary>
    /// Gets called when the player enters a world with 'F' key (seed prompt)
    /// </summary>
    public void OnSeedEnter(World newWorld) {
        // The chosen world becomes current before loading, and LoadCurrentWorld also zeroes run
        // and combo score.
        WorldManager.currentWorld = newWorld;
        LoadCurrentWorld();

        //reset player
        Vector3 beforeGenerateOffset = player.transform.position - this.playerCamManager.transform.position;
        Vector3 spawnPosition = player.transform.position - beforeGenerateOffset;
        CameraManager.singelton.ResetCameraHistory();
        player.transform.position = playerSpawnPosition.position;
        player.GetComponent<Rigidbody>().position = playerSpawnPosition.position;
        player.GetComponent<Rigidbody>().rotation = Quaternion.Euler(player.transform.rotation.eulerAngles.x, 0, player.transform.rotation.eulerAngles.z);
        player.GetComponent<PlayerMovement>().SetPlayerRotation(Quaternion.Euler(player.transform.rotation.eulerAngles.x, 0, player.transform.rotation.eulerAngles.z));
        player.transform.rotation = Quaternion.Euler(player.transform.rotation.eulerAngles.x, 0, player.transform.rotation.eulerAngles.z);

        //reset combo
        ScoreManager.Singleton.ResetCombo();
        ScoreManager.Singleton.ResetMultiplyer();
        scoreThisCombo = 0;

        //colorize player
        ColorGenerator.ColorizePlayer();

        //clear particles
        PlayerParticles.Singleton.ClearParticles();
    }
    #endregion

    #region overlay flightOverlaycanvas -> callbacks

    //Gets called on run end & will activate the run end UI elements
    private void RunEnded() {
        // Points are collected before the run end canvas appears half a second later; -1 to
        // UpdateCurrentScore is passed in the same places the score display is reset.
        PlayerParticles.Singleton.StopParticles();
        CameraManager.singelton.ResetCameraIdeel();
        CollectPoints();
        Invoke("ActivateRunEndCanvas", 0.5f);
        UIManager.Singleton.UpdateCurrentScore(-1);
    }

    //Quick Resets the player and the world.
    private void QuickReset() {
        // Flag first so collisions from the destroyed player in this frame are ignored; points of
        // the aborted run still count.
        quickResetFlag = true;
        CollectPoints();
        ResetPlayer();
    }

    /// <summary>
    /// Loads the menu.
    /// Game Loop State Change.
    /// </summary>
    public void LoadMenu() {

        //Reset player state.
        playerState = PlayerState.Menu;
        
        //DestroyPlayer.
        if (player != null) {
            Destroy(player);
        }

        // The camera is placed at the menu pose around the spawn point, with offset and field of
        // view taken from the CameraManager.
        Vector3 cameraOffset = CameraManager.singelton.GetCameraPosOffsetOnMainMenueExit();
        playerCamManager.mainCamera.mainCameraReference.transform.position = playerSpawnPosition.transform.position + cameraOffset;
        playerCamManager.mainCamera.mainCameraReference.transform.LookAt(playerSpawnPosition.transform.position);
        playerCamManager.mainCamera.mainCameraReference.fieldOfView = CameraManager.singelton.GetCameraFieldOfViewOnMainMenueExit();

        // The combo is zeroed first, so ComboComplete commits nothing.
        scoreThisCombo = 0;
        ComboComplete();

        //Set Time Scale To One.
        Time.timeScale = 1;

        //Flight overlay deactivate.
        flightOverlaycanvas.SetActive(false);

        //Menu overlay activate.
        menuOverlayCanvas.SetActive(true);
    }

    /// <summary>
    /// Loads the flight.
    /// </summary>
    public void LoadFlight() {
        //Reset player state.
        playerState = PlayerState.Flying;

        //Menu overlay deactivate.
        menuOverlayCanvas.SetActive(false);

        //Set Time Scale To One.
        Time.timeScale = 1;

        // ResetPlayer sets the state to Flying, so after a load the run starts fresh.
        ResetPlayer();
    }

    /// <summary>
	/// Toggles the pause, called from Pause Buttons.
	/// </summary>
    public void TogglePause() {
        // The overlay visibility decides the direction, not playerState; both paths flip time
        // scale via PauseTransition.
        if (flightOverlaycanvas.activeSelf == true) {
            flightOverlaycanvas.SetActive(false);
            StartCoroutine(PauseTransition());
        }
        else {
            flightOverlaycanvas.SetActive(true);
            CameraManager.singelton.ResetCameraIdeel();
            StartCoroutine(PauseTransition());
        }
    }

    /// <summary>
	/// Toggles the pause, j key.
	/// </summary>
    public void TogglePauseToBlank() {
        // The j key acts only while flying or paused, leaving the overlay untouched.
        if (playerState == PlayerState.Flying) {
            StartCoroutine(PauseTransition());
        }
        else if (playerState == PlayerState.Paused){
            StartCoroutine(PauseTransition());
        }
    }

    /// <summary>
	/// Sets the pause coroutine for both pause activation and deactivation.
	/// </summary>
    IEnumerator PauseTransition()
    {
        // A toggle arriving while another is pending is dropped.
        if (inTogglePause)
        {
            yield break;
        }
        inTogglePause = true;
        // Any nonzero time scale counts as running and goes to 0.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        else if (Time.timeScale != 0)
        {
            Time.timeScale = 0;
        }
        // The state flips one frame later, so input that frame still sees the old state; Dead,
        // Menu and Completed are left as they are.
        yield return new WaitForEndOfFrame();
        if(playerState == PlayerState.Paused) {
            playerState = PlayerState.Flying;
        }
        else if(playerState == PlayerState.Flying) {
            playerState = PlayerState.Paused;
        }
        inTogglePause = false;
    }
    
    /// <summary>
    /// Activates Run Complete Canvas.
    /// </summary>
    void ActivateRunEndCanvas() {
        flightOverlaycanvas.SetActive(true);
        progressUpdater.UpdateProgressUI();
    }

    #endregion

    #region overlay menuOverlayCanvas -> callbacks

    /// <summary>
    /// Applies the endplane overlay and portal proximity audio effect.
    /// </summary>
    private IEnumerator AfterEndplaneFX() {
        // Factor runs 1 to 0 over the duration; e.g. duration 2 s, after 0.5 s intensity is
        // Lerp(min, max, 0.75).
        float effectTimer = 0f;
        float effectFactor = 0f;
        while (effectTimer < endplaneEffectDuration) {

            // A dead, menu or completed player jumps the timer past the end, so this frame sets
            // the min values and the loop ends.
            if (playerState == PlayerState.Dead ||
                playerState == PlayerState.Menu ||
                playerState == PlayerState.Completed) {
                effectTimer += endplaneEffectDuration;
            }
            effectTimer += Time.deltaTime;
            effectFactor = 1 - Mathf.InverseLerp(0f, endplaneEffectDuration, effectTimer);
            endplaneOverlay.intensity =
                Mathf.Lerp(minOverlayIntensity, maxOverlayIntensity, effectFactor);

            AudioManager_02.Singleton.portalProximityAudioSource.volume =
                Mathf.Lerp(minAudioVolume, maxAudioVolume, effectFactor) * SettingsManager.Singleton.GetEffectsVolume();
            AudioManager_02.Singleton.portalProximityAudioSource.pitch =
                Mathf.Lerp(minAudioPitch, maxAudioPitch, effectFactor);

            yield return null;
        }
    }

    #endregion

    #region input mainly initials

    /// <summary>
    /// Gets the input.
    /// </summary>
    private void GetInput() {
        // No game input while another element holds focus.
        if (FocusManager.focusLocked == true) return;

        //Resets Player When Left Shift is Pressed.
        if (lastPlayerState == PlayerState.Flying &&
            Input.GetButtonDown("ResetPlayer")) {
            // Quick reset and pause only work when the previous frame was Flying, so a key press
            // on the frame a run starts is ignored.
            QuickReset();
        }

        //Toggles the Pause State.
        if (lastPlayerState == PlayerState.Flying &&
            Input.GetButtonDown("LoadMenu")) {
            TogglePause();
        }
    }

    #endregion

    #region maybe move to level generator

    /// <summary>
    /// Loads the world.
    /// </summary>
    private void LoadCurrentWorld() {
        // Without a current world a new one is generated; either way combo and run scores reset.
        if (WorldManager.currentWorld != null) {
            LevelGenerator.Singleton.GenerateLevel(WorldManager.currentWorld);
        }
        else {
            LevelGenerator.Singleton.GenerateLevel(WorldManager.NewWorld());
        }

        //reset combo
        ScoreManager.Singleton.ResetCombo();
        ScoreManager.Singleton.ResetMultiplyer();
        scoreThisCombo = 0;
        scoreThisRun = 0;
    }

    /// <summary>
    /// Loads the world.
    /// </summary>
    /// <param name="index">The index in the saved worlds list.</param>
    public void LoadCurrentWorld(int index) {
        // An index outside the saved worlds list throws; slot 0 of a new save holds null, which
        // leads to a new world.
        WorldManager.currentWorld = GlobalGameManager.currentSaveGame.savedWorlds[index];
        LoadCurrentWorld();
    }

    /// <summary>
    /// Loads a new generates a new world.
    /// </summary>
    private void LoadNewWorld() {
        LevelGenerator.Singleton.GenerateLevel(WorldManager.NewWorld());
    }

    /// <summary>
    /// Loads the world for in-flight world change. (dont re/init player on string change)
    /// </summary>
    /// <param name="index">The index in the saved worlds list.</param>
    public void LoadCurrentWorldInFlight(int index) {
        // The player is removed and the state set to Menu before the world changes, so no
        // collision from the old player counts.
        SoftReset();

        LoadCurrentWorld(index);
    }

    /// <summary>
    /// Loads the world for in-flight world change. (dont re/init player on string change)
    /// </summary>
    public void LoadCurrentWorldInFlight() {
        SoftReset();

        LoadCurrentWorld();
    }

    //soft reset for world change
    private void SoftReset() {
        //Reset player state.
        playerState = PlayerState.Menu;

        //DestroyPlayer.
        if (player != null) {
            Destroy(player);
        }

        Vector3 cameraOffset = CameraManager.singelton.GetCameraPosOffsetOnMainMenueExit();
        playerCamManager.mainCamera.mainCameraReference.transform.position = playerSpawnPosition.transform.position + cameraOffset;
        playerCamManager.mainCamera.mainCameraReference.transform.LookAt(playerSpawnPosition.transform.position);
        playerCamManager.mainCamera.mainCameraReference.fieldOfView = CameraManager.singelton.GetCameraFieldOfViewOnMainMenueExit();

        //reset score
        UIManager.Singleton.UpdateCurrentScore(-1);

        //Set Time Scale To One.
        Time.timeScale = 1;

        //Menu overlay activate.
        menuOverlayCanvas.SetActive(true);
    }


    #endregion
}
