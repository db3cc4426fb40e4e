// The flight scene's managers and UI, built in code the way Unity would load them from the scene
// file: score, progression, audio, settings, Steam and tutorial managers; the in-flight score UI;
// the main menu; the flight overlay (pause / run end / quit check) and the EventSystem.
// Blank placeholder art: texts, plain images, named audio clips and mixers.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class FlightScene
{
    static void BuildManagers()
    {
        // ---- Score ----
        Add<ScoreManager>(Obj("ScoreManager", root),
            "maxScorePerFrame", 10f, "secondsToComboComplete", 2f, "secondsToFullMultiplyer", 6f,
            "onRunCompleteRewardMultiplyer", 1.5f, "onRunCompleteRewardBonus", 1000f,
            "proximityCurve", Curve(0, 0, 1, 1), "surroundWallsMultiplyer", Curve(0, 1, 1, 2), "speedCurve", Curve(0, 0.5f, 1, 1),
            // 1x, then 2x, 3x and 4x after a third, two thirds and all of secondsToFullMultiplyer.
            "comboMultiplayerOverTime", Steps(1f, 2f, 3f, 4f),
            "praiseSettings", new PraiseSettings
            {
                praisesBonus = new PraisesBonus { awesome = 250, holyShit = 500, godLike = 1000, portal = 2000 },
                proximityAmountForHolyShit = 0.85f, speedForholyShit = 0.6f,
                distanceToNearestObstacle = 0.99f, speedForAwesome = 0.6f,
                proximityAmountForGodlike = 0.9f, speedForGodlike = 0.6f, surroundObstaclesPercentForPraise = 0.8f,
            });

        // ---- Progression ----
        Add<ProgressionManager>(Obj("ProgressionManager", root),
            "initialPointsToNextLevel", 1000, "pointsToNextLevelIncrease", 500, "scorePointFactor", 1f);

        // ---- Audio ----
        GameObject audio = Obj("AudioManager", root);
        // Both mixers are set up before AudioManager_02 receives them. The wind volume starts at
        // -80, the same value the mixerVolumeCurve handed over below gives at its 0 end.
        AudioMixer windMixer = new AudioMixer { name = "WindMixer" }, masterMixer = new AudioMixer { name = "MasterMixer" };
        windMixer.SetFloat("volume", -80f);
        windMixer.SetFloat("pitch", 1f);
        windMixer.SetFloat("equalizerFrequencyGain", 1f);
        // Each of the three exposed master parameters starts at 0.
        foreach (string p in new[] { "masterVolume", "menuButtonMixerVolume", "menuMixerVolume" }) masterMixer.SetFloat(p, 0f);
        // This is the only looping source. It gets a clip here, while the one-shot, score, portal
        // and menu button sources are created with a null clip.
        AudioSource portalProximity = Source(audio.transform, "Portal Proximity Audio", Clip("portalProximity"), true);
        portalProximity.volume = 0f;
        // The source starts playing at volume 0 before the manager holds it. Raising its volume
        // later makes it audible without starting playback again.
        portalProximity.Play();
        // The name/value pairs list the manager's fields. The portal proximity source built above
        // goes in as one of them, so the manager and this method share the same playing source.
        AudioManager_02 audioManager = Add<AudioManager_02>(audio,
            "mixerVolumeCurve", Curve(0, -80, 1, 0), "windMixer", windMixer, "masterMixer", masterMixer,
            "oneShotAudioSource", Source(audio.transform, "OneShot Audio", null, false),
            "scoreAudioSource", Source(audio.transform, "Score Audio", null, false),
            "portalAudioSource", Source(audio.transform, "Portal Audio", null, false),
            "portalProximityAudioSource", portalProximity,
            "menuButtonAudioSource", Source(audio.transform, "Menu Button Audio", null, false),
            "oneShotLibrary", new AudioManager_02.OneShotLibrary
            {
                portalSound = Clip("portal"), crashSound = Clip("crash"), runComplete = Clip("runComplete"), resetPlayer = Clip("resetPlayer"),
                comboComplete = Clip("comboComplete"), multiplyerX2 = Clip("multiplyerX2"), multiplyerX3 = Clip("multiplyerX3"),
                multiplyerX4 = Clip("multiplyerX4"), awesomeAudio = Clip("awesome"), godlikeAudio = Clip("godlike"), holyshitAudio = Clip("holyshit"),
            },
            "uILibrary", new AudioManager_02.UILibrary { buttonSelect = Clip("buttonSelect"), buttonConfirm = Clip("buttonConfirm"), gallerySlide = Clip("gallerySlide") },
            "pitchSmoothingSpeed", 0.5f);
        // These three calls fetch nested feedback objects from the finished component. They must
        // run after the Add above, since they read fields from audioManager.
        Set(Get<AudioManager_02.SpeedFeedback>(audioManager, "speedFeedback"), "volumeBuildUp", Curve(0, 0, 1, 1));
        Set(Get<AudioManager_02.ProximityFeedback>(audioManager, "proximityFeedback"), "eQFrequencyGainCurve", Curve(0, 0, 1, 1));
        // The score sound's speed range runs from 0.8 to 0.95, alongside a fixed score volume of
        // 1.
        Set(Get<AudioManager_02.ScoreFeedback>(audioManager, "scoreFeedback"), "scoreSpeedCurve", Curve(0, 0, 1, 1),
            "scoreSound", Clip("score"), "minScoreSoundSpeed", 0.8f, "maxScoreSoundSpeed", 0.95f, "scoreVolume", 1f);

        // ---- Settings (Settings first: SettingsManager reads the brightness from it) ----
        GameObject settings = Obj("SettingsManager", root, typeof(Settings), typeof(SettingsManager));
        // The settings list holds one float parameter. Its default and current values are both
        // 0.5, midway in its 0 to 1 range.
        Set(settings.GetComponent<Settings>(), "floatParamteres", new List<Settings.ParamterInformationFloat>
        {
            new Settings.ParamterInformationFloat { name = "Ambient Light", min = 0f, max = 1f, defaultValue = 0.5f, currentValue = 0.5f,
                info = "Brightness of the ambient light." },
        });

        // ---- Steam (SteamManager first: SteamIntegration's Awake asks whether it is initialized) ----
        Obj("SteamManager", root, typeof(SteamManager), typeof(SteamIntegration), typeof(SteamAchievementResetter), typeof(SteamTest));

        // ---- Tutorials: the manager stays active, its canvas and panels start hidden ----
        GameObject tutorials = Obj("TutorialManager", root);
        // The tutorial canvas is built active, so each panel is made under a live parent.
        // TutorialPanel then hides each panel itself.
        GameObject tutCanvas = Obj("Tutorial Canvas", tutorials.transform, typeof(Canvas));
        GameObject firstCrash = TutorialPanel(tutCanvas.transform, "First Crash", typeof(TutFirstCrash), "YOU CRASHED",
            "Fly close to the obstacles to score, but don't touch them.");
        GameObject howTo = TutorialPanel(tutCanvas.transform, "How To", typeof(TutHowTo), "HOW TO FLY",
            "Steer with the stick. The longer you stay close, the higher the multiplier.");
        GameObject portals = TutorialPanel(tutCanvas.transform, "Portals", typeof(TutPortals), "PORTALS",
            "Fly through a portal or to the bottom of the world to get to a new one.");
        // The canvas is hidden only after all three panels exist. The TutorialManager added next
        // keeps references to the canvas and the panels.
        tutCanvas.SetActive(false);
        // The How To panel is stored under the field name "howToSuperfly".
        Add<TutorialManager>(tutorials, "canvas", tutCanvas, "firstCrash", firstCrash, "howToSuperfly", howTo, "portals", portals);
    }

    static void BuildUI()
    {
        // Find returns null when no child has this name, so the LocalGameManager object must
        // already be built under root before BuildUI runs. Otherwise GetComponent throws here.
        LocalGameManager manager = root.Find("LocalGameManager").GetComponent<LocalGameManager>();

        // ---- EventSystem first: the menu selects its first button when it is enabled ----
        GameObject events = Obj("EventSystem", root, typeof(EventSystem), typeof(StandaloneInputModule), typeof(InputManager));
        // The InputManager is given the very GameObject it lives on, the one that also carries the
        // EventSystem.
        Set(events.GetComponent<InputManager>(), "EventSystem", events);

        // The score canvas is built before the overlay and the menu, so it comes first among this
        // method's canvases under root.
        BuildScoreUI();

        // ---- Flight overlay: pause, run end and quit check (hidden until a pause or a run end) ----
        flightOverlay = Obj("Flight Overlay", root, typeof(Canvas));
        Transform overlay = flightOverlay.transform;
        // The header text is handed to the overlay manager as tHeader further down, so it is
        // reached there by reference.
        Text header = Label(overlay, "Header", "PAUSED", 960, 960, 48);
        OverlayManager overlayManager = flightOverlay.AddComponent<OverlayManager>();
        GameObject overlayButtonsObject = Obj("Overlay Buttons", overlay);
        // Overlay buttons stand 100 apart, from 600 down to 300. The "MAPS" button calls
        // overlayManager.Save.
        Button bContinue = MakeButton(overlayButtonsObject.transform, "Continue", "PLAY", 600, overlayManager.Continue);
        Button bMaps = MakeButton(overlayButtonsObject.transform, "Maps", "MAPS", 500, overlayManager.Save);
        Button bSettings = MakeButton(overlayButtonsObject.transform, "Settings", "SETTINGS", 400, overlayManager.Settings);
        MakeButton(overlayButtonsObject.transform, "Quit", "QUIT", 300, overlayManager.ToQuitSafetyCheck);
        // The field names differ from the button labels. bSave and tSave get the Maps button, and
        // bMenu and tMenu get the Settings button. The Quit button is not handed to
        // OverlayButtons.
        Add<OverlayButtons>(overlayButtonsObject, "bContinue", bContinue, "bSave", bMaps, "bMenu", bSettings,
            "tContinue", bContinue.GetComponentInChildren<Text>(), "tSave", bMaps.GetComponentInChildren<Text>(),
            "tMenu", bSettings.GetComponentInChildren<Text>());

        // The progress group groups the level, points, bar and unlock notice that the
        // OverlayProgressUpdater drives.
        GameObject progress = Obj("Progress", overlay);
        Label(progress.transform, "Level Label", "LEVEL", 760, 800);
        Text level = Label(progress.transform, "Level", "1", 820, 800);
        Text money = Label(progress.transform, "Points", "", 1160, 800);
        GameObject bar = Obj("Progress Bar", progress.transform, typeof(Slider));
        bar.transform.localPosition = V(960, 760, 0);
        // The slider is made non-interactable, so it only displays progress and does not take
        // input.
        bar.GetComponent<Slider>().interactable = false;
        GameObject unlock = Label(progress.transform, "Preset Unlocked", "NEW PRESET UNLOCKED", 960, 720).gameObject;
        // The unlock notice starts hidden. It is handed to the updater as
        // presetUnlockNotification.
        unlock.SetActive(false);
        // progressUpdater is a field outside this method. The cast to RectTransform needs the
        // overlay object to carry a RectTransform.
        progressUpdater = Add<OverlayProgressUpdater>(progress, "progressSlider", bar.GetComponent<Slider>(), "levelIndicator", level,
            "moneyIndicator", money, "presetUnlockNotification", unlock, "targetCanvas", (RectTransform)overlay, "sliderFillTime", 1.5f);

        // The quit check holds a question, Yes (quits the application) and No (goes back to the
        // overlay base).
        GameObject quitCheck = Obj("Quit Check", overlay);
        Label(quitCheck.transform, "Question", "QUIT THE GAME?", 960, 600);
        MakeButton(quitCheck.transform, "Yes", "YES", 500, overlayManager.QuitApplication);
        Button no = MakeButton(quitCheck.transform, "No", "NO", 400, overlayManager.BackToOverlayBase);
        // The first button handed over is the No button's UnderlineOnSelect, so No rather than Yes
        // is the one named as first.
        Add<SelectButtonOnEnable>(quitCheck, "firstButton", no.GetComponent<UnderlineOnSelect>());
        quitCheck.AddComponent<BackToBaseOverlay>();
        // The quit check is hidden only after its components are added, so they are attached while
        // the object is active.
        quitCheck.SetActive(false);
        // The maps screen (host/SceneMaps.cs) and the settings pages, hidden until opened.
        GameObject maps = Obj("Maps Screen", overlay);
        // BuildMaps gets the overlay manager. The maps screen is filled while active, then hidden.
        BuildMaps(maps, overlayManager);
        maps.SetActive(false);
        GameObject overlaySettings = Obj("Settings Screen", overlay);
        // The overlay's settings page gets BackToOverlayBase as its back action. The menu's copy
        // further down gets a different one.
        BuildSettings(overlaySettings, overlayManager.BackToOverlayBase);
        overlaySettings.SetActive(false);

        // The overlay manager is wired last, once its buttons, maps, settings and quit check all
        // exist.
        Set(overlayManager, "overlayButtons", overlayButtonsObject.GetComponent<OverlayButtons>(), "saveOverlay", maps,
            "settingsOverlay", overlaySettings, "quitSafetyCheck", quitCheck, "tHeader", header);

        // The flight overlay stands active in the scene until LoadMenu hides it at the start, so its
        // progress updater has woken; the menu comes after it and selects its first button.
        // ---- Main menu (active) ----
        menuCanvas = Obj("Main Menu", root, typeof(Canvas));
        // The menu is built after the overlay, because BuildRankDisplays below needs the overlay's
        // progress transform.
        Transform menu = menuCanvas.transform;
        Label(menu, "Header", "MAIN MENU", 960, 960, 48);
        GameObject buttons = Obj("Buttons", menu);
        GameObject gallery = Obj("Gallery Screen", menu);
        // The gallery and the menu settings page start hidden. Only the buttons group is visible
        // at first.
        gallery.SetActive(false);
        GameObject menuSettings = Obj("Settings Screen", menu);
        menuSettings.SetActive(false);
        MenuManager menuManager = menuCanvas.AddComponent<MenuManager>();
        // Play calls the LocalGameManager found at the top, not the MenuManager.
        Button play = MakeButton(buttons.transform, "Play", "PLAY", 600, manager.LoadFlight);
        Button openGallery = MakeButton(buttons.transform, "Gallery", "GALLERY", 500, menuManager.OpenGallery);
        // MenuManager has no settings call: the button shows the screen as the gallery's does.
        Button openSettings = MakeButton(buttons.transform, "Settings", "SETTINGS", 400, () => { menuSettings.SetActive(true); buttons.SetActive(false); });
        Button quit = MakeButton(buttons.transform, "Quit", "QUIT", 300, menuManager.Quit);
        // The Settings button is stored as bSettings. The gallery button is stored under
        // "bCollection".
        Set(menuManager, "bPlay", play.gameObject, "bCollection", openGallery.gameObject, "bSettings", openSettings.gameObject,
            "bQuit", quit.gameObject, "gallery", gallery, "buttonsparent", buttons);
        // The back action hides the page first, then leaves the rest to BackToBaseLayer.
        BuildSettings(menuSettings, () => { menuSettings.SetActive(false); menuManager.BackToBaseLayer(); });
        // The gallery builder receives both managers, the overlay manager as well as the menu's.
        BuildGallery(gallery, menuManager, overlayManager);
        // The right-hand column sits at x 1500. Each caption is 40 above its value: 700/660,
        // 600/560, 500/460.
        Label(menu, "Highscore Label", "HIGHSCORE", 1500, 700);
        Label(menu, "Highscore", "0", 1500, 660).gameObject.AddComponent<UIHighscoreDisplay>();
        Label(menu, "Best Combo Label", "BEST COMBO", 1500, 600);
        Label(menu, "Best Combo", "0", 1500, 560).gameObject.AddComponent<UIComboScoreDisplay>();
        Label(menu, "Level Label", "LEVEL", 1500, 500);
        Label(menu, "Level", "1", 1500, 460).gameObject.AddComponent<UIMilestoneIndex>();
        GameObject milestone = Obj("Milestone", menu, typeof(Slider), typeof(UIMilestoneSlider));
        milestone.transform.localPosition = V(1500, 420, 0);
        // The milestone slider, like the overlay's bar, is display-only.
        milestone.GetComponent<Slider>().interactable = false;
        // The overlay's progress transform is passed in, so ranks can be shown both in the menu
        // and on the overlay.
        BuildRankDisplays(menu, progress.transform);
        BuildMenuHelpers();
    }

    /// <summary>The in-flight score UI: run score, combo score by the player, multiplier, praises.</summary>
    static void BuildScoreUI()
    {
        // The score canvas holds the run score, combo score, multiplier, praises and multiplier
        // images.
        GameObject canvas = Obj("Score Canvas", root, typeof(Canvas));
        Transform t = canvas.transform;
        Text runScore = Label(t, "Run Score", "", 960, 1020, 36);
        // The run score icon is a child of the run score text and starts hidden.
        Obj("Run Score Icon", runScore.transform, typeof(Image)).SetActive(false);
        Text combo = Label(t, "Combo Score", "0", 960, 540, 30);
        combo.gameObject.SetActive(false);
        Text multiplier = Label(t, "Multiplier", "", 960, 960, 30);
        multiplier.gameObject.SetActive(false);
        // The placeholder sits at (960, 960), the same point as the multiplier text, and starts
        // hidden.
        GameObject placeholder = Obj("Multiplier Placeholder", t);
        placeholder.transform.localPosition = V(960, 960, 0);
        placeholder.SetActive(false);

        // One text prefab is shared by all text praises and floating score texts.
        GameObject textPrefab = Engine.Prefab("Praise Text", typeof(RectTransform), typeof(Text));
        // clearWhite has alpha 0, so a style ending in it fades out while it moves.
        Color gold = new Color(1f, 0.8f, 0.2f), clearWhite = new Color(1f, 1f, 1f, 0f);
        // The death, multiplier and commit styles all start from ScreenText, which keeps colour
        // and size fixed. The lines after the initializer override what has to differ.
        UIManager.textsStylesStructs styles = new UIManager.textsStylesStructs
        {
            defaultPraisStyle = new UIManager.spawnTextSettingsPlayerSpace
            {
                whatToWrite = "", transitionDuration = 1.5f, transitionDely = 0f, beginingBasedOnPlayerPos = new Vector2(0f, 80f),
                DirectionWhichItshouldMoveTo = Vector2.up, movementSpeed = 60f, startingColor = gold, endColor = clearWhite,
                colorChangeAnimationCurve = Curve(0, 0, 1, 1), beginingSize = 36f, endSize = 48f, sizeChangeAnimationCurve = Curve(0, 0, 1, 1),
            },
            defaultScreenSpaceStyle = ScreenText(1f, 40f),
            defaultMultiplyerSpaceStyle = ScreenText(0.5f, 0f),
            defaultOnPlayerDeathStyle = ScreenText(1f, 0f),
            hollyShit = PraiseImage("HOLY SHIT", gold),
            godLike = PraiseImage("GODLIKE", gold),
            awesome = PraiseImage("AWESOME", gold),
            portal = PraiseImage("PORTAL", new Color(0.4f, 0.8f, 1f)),
            newHighScore = PraiseImage("NEW HIGHSCORE", new Color(1f, 0.4f, 0.4f)),
            bestCombo = PraiseImage("BEST COMBO", new Color(1f, 0.4f, 0.4f)),
            multiplyer2x = MultiplierImage("2x", new Color(1f, 1f, 0.4f)),
            multiplyer3x = MultiplierImage("3x", new Color(1f, 0.6f, 0.2f)),
            multiplyer4x = MultiplierImage("4x", new Color(1f, 0.2f, 0.2f)),
        };
        // The death split drifts down and fades; the flying "+N" of a commit fades a little.
        styles.defaultOnPlayerDeathStyle.endPositionOnScreen = new Vector2(0f, 400f);
        // The death text's end colour is set to clearWhite, while its ScreenText default keeps it
        // white. Together with the line before, this makes it drift and fade out.
        styles.defaultOnPlayerDeathStyle.endColor = clearWhite;
        // The commit text ends at alpha 0.5, so it fades only halfway.
        styles.defaultScreenSpaceStyle.endColor = new Color(1f, 1f, 1f, 0.5f);
        styles.defaultScreenSpaceStyle.endSize = 30f;

        // The run score text goes in twice, as currentScore and as scoreThisRunUI. The
        // multiplyerColors array is indexed from 1x at 0 to 4x at 3. Slots 1 to 3 reuse each
        // multiplier image's starting colour, so the combo text takes the colour of the matching
        // image. The three praise directions are up, up-right and up-left, the diagonals about 45
        // degrees.
        Add<UIManager>(canvas, "currentScore", runScore, "UICanvas", canvas.GetComponent<Canvas>(), "textPrefab", textPrefab,
            "scoreThisRunUI", runScore, "scoreThisComboUI", combo, "multiplyerUI", multiplier,
            "canvasSpace", UIManager.CanvasSpace.screenSpaceOverlay, "comboOffsetRelativToPlayer", new Vector2(0.04f, 0.06f),
            "comboTextSizeRange", new Vector2(30f, 60f), "comboTextSizeChangeSmoothFactor", 4f, "comboTextSizeChangeThreshhold", 0.01f,
            "comboTextOriginalColor", Color.white, "praisesTyp", UIManager.TypeOfUIAssets.TextBase, "showBonous", true,
            "praisesRandomColor", false, "firstDelay", 0.2f, "delayBetweenPraises", 0.4f,
            "praisesDirection", new[] { new Vector2(0f, 1f), new Vector2(0.7f, 0.7f), new Vector2(-0.7f, 0.7f) },
            "stylesLibrary", styles,
            "multiplyerColors", new[] { Color.white, styles.multiplyer2x.startingColor, styles.multiplyer3x.startingColor, styles.multiplyer4x.startingColor },
            "changeComboScoreColor", true, "colorChangeDuration", 0.5f, "showPermanentMultiplyer", true);
        // These are the same image prefabs MultiplierImage made for the styles, so both components
        // refer to one object per multiplier.
        Add<UIMultiplyerImageBased>(canvas, "Mult2X", styles.multiplyer2x.image, "Mult3X", styles.multiplyer3x.image,
            "Mult4X", styles.multiplyer4x.image, "MultiplyerLayout", multiplier.gameObject, "MultiplyerPlaceHolder", placeholder);
    }

    // ---- small builders ----

    /// <summary>A Text object at (x, y) on its canvas.</summary>
    static Text Label(Transform parent, string name, string text, float x, float y, int size = 24)
    {
        // The label sits at local (x, y) under its parent and keeps that parent's transform chain.
        Text label = Obj(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        label.fontSize = size;
        label.transform.localPosition = V(x, y, 0);
        return label;
    }

    /// <summary>A menu button: label, underline shown while selected, select/confirm sounds, the click wired.</summary>
    static Button MakeButton(Transform parent, string name, string label, float y, UnityAction onClick)
    {
        // Each button sits at x 960 at the given height. UIButtonSoundHandler is added alongside
        // the Button.
        GameObject go = Obj(name, parent, typeof(Button), typeof(UIButtonSoundHandler));
        go.transform.localPosition = V(960, y, 0);
        // The text sits at the button's own origin, with the underline 20 below it.
        Label(go.transform, "Label", label, 0, 0);
        GameObject line = Obj("Underline", go.transform, typeof(Image));
        line.transform.localPosition = V(0, -20, 0);
        // disableOnSubmit is set to true for each button made here.
        Add<UnderlineOnSelect>(go, "lineObject", line, "disableOnSubmit", true);
        Button button = go.GetComponent<Button>();
        // The listener is added rather than set, so any earlier listeners on onClick stay.
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// A null clip leaves the source without a clip. loop decides whether it repeats once playing.
    /// </summary>
    static AudioSource Source(Transform parent, string name, AudioClip clip, bool loop)
    {
        AudioSource source = Obj(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        return source;
    }

    /// <summary>A tutorial panel (hidden) with its title, text and "got it" prompt.</summary>
    static GameObject TutorialPanel(Transform canvas, string name, Type tutorial, string title, string info)
    {
        GameObject panel = Obj(name, canvas);
        Label(panel.transform, "Title", title, 960, 800, 48);
        Label(panel.transform, "Info", info, 960, 600);
        GameObject gotIt = Label(panel.transform, "Got It", "PRESS ANY KEY", 960, 300).gameObject;
        // AddComponent(Type) needs the tutorial type to be a Component type. Set then stores the
        // "PRESS ANY KEY" label as gotIt.
        Set(panel.AddComponent(tutorial), "gotIt", gotIt);
        // The panel is hidden as soon as it is complete.
        panel.SetActive(false);
        return panel;
    }

    /// <summary>A curve holding each value for an equal share of 0..1, the last from 1 on.</summary>
    static AnimationCurve Steps(params float[] values)
    {
        // Steps needs at least two values. With one value the time is 0 / 0, and with none the
        // curve is empty.
        Keyframe[] keys = new Keyframe[values.Length];
        for (int i = 0; i < values.Length; i++)
            keys[i] = new Keyframe(i / (float)(values.Length - 1), values[i], float.PositiveInfinity, float.PositiveInfinity);
        return new AnimationCurve(keys);
    }

    /// <summary>
    /// The curve is 0 at both ends and 1 halfway. As the displacement curve, it bows a moving text
    /// sideways most at mid-flight.
    /// </summary>
    static AnimationCurve Hump() { return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f)); }

    /// <summary>
    /// Colour stays white and size stays 30 throughout. Only position and sideways displacement
    /// animate unless a caller overrides them.
    /// </summary>
    static UIManager.spawnTextSettingsScreenSpace ScreenText(float duration, float displacement)
    {
        return new UIManager.spawnTextSettingsScreenSpace
        {
            whatToWrite = "", transitionDuration = duration, poisitonChangeAnimationCureve = AnimationCurve.EaseInOut(0, 0, 1, 1),
            maxOrthogonaleDisplacement = displacement, maxOrthogonaleDisplacementAnimationCurve = Hump(),
            startingColor = Color.white, endColor = Color.white, colorChangeAnimationCurve = Curve(0, 0, 1, 1),
            beginingSize = 30f, endSize = 30f, sizeChangeAnimationCurve = Curve(0, 0, 1, 1),
        };
    }

    /// <summary>
    /// The name gets the suffix " Image", so "2x" becomes a prefab named "2x Image".
    /// </summary>
    static GameObject ImagePrefab(string name) { return Engine.Prefab(name + " Image", typeof(RectTransform), typeof(Image)); }

    static UIManager.spawnImageSettingsPlayerSpace PraiseImage(string name, Color color)
    {
        // A praise fades to its own colour at alpha 0 and grows from 1 to 1.5. It starts 0.2 after
        // spawning, with no rotation.
        return new UIManager.spawnImageSettingsPlayerSpace
        {
            nameOfTheImage = name, image = ImagePrefab(name), transitionDuration = 1.5f, transitionDely = 0.2f,
            beginingBasedOnPlayerPos = new Vector2(0.05f, 0f), DirectionWhichItshouldMoveTo = Vector2.up, movementSpeed = 60f,
            startingColor = color, endColor = new Color(color.r, color.g, color.b, 0f), colorChangeAnimationCurve = Curve(0, 0, 1, 1),
            beginingSize = Vector2.one, endSize = new Vector2(1.5f, 1.5f), sizeChangeAnimationCurve = Curve(0, 0, 1, 1),
            beginingRotation = 0f, endRotation = 0f, rotationChangeAnimationCurve = Curve(0, 0, 1, 1),
        };
    }

    static UIManager.spawnImageSettingsScreenSpace MultiplierImage(string name, Color color)
    {
        // A multiplier image keeps its colour and size. It moves for 0.5 with up to 30 sideways
        // displacement, shaped by Hump.
        return new UIManager.spawnImageSettingsScreenSpace
        {
            nameOfTheImage = name, image = ImagePrefab(name), transitionDuration = 0.5f, transitionDely = 0f,
            poisitonChangeAnimationCureve = AnimationCurve.EaseInOut(0, 0, 1, 1), maxOrthogonaleDisplacement = 30f,
            maxOrthogonaleDisplacementAnimationCurve = Hump(), startingColor = color, endColor = color,
            colorChangeAnimationCurve = Curve(0, 0, 1, 1), beginingSize = Vector2.one, endSize = Vector2.one,
            sizeChangeAnimationCurve = Curve(0, 0, 1, 1), beginingRotation = 0f, endRotation = 0f, rotationChangeAnimationCurve = Curve(0, 0, 1, 1),
        };
    }
}
