/*
 * Checks menu behaviour in the loaded scene: selection with underlines and sounds, notifications,
 * focus locking, joystick switching of the input module's axes, the bloom threshold, the player's
 * colours, ambient brightness, the level bottom marker and camera shake. Each test reloads through
 * Scene.Load and drives input with Scene.Run commands, then reads the live components. Selected,
 * Underlined and Threshold read the current state on every access, so they can be asserted again
 * after each step. Timed checks count 60 frames per second through Scene.Wait.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>Menus and UI helpers, joystick switch and visual effects through the host's scene, then their rules.</summary>
public class MenuTests
{
    static GameObject Selected { get { return EventSystem.current.currentSelectedGameObject; } }
    /// <summary>
    /// True while the button's underline object is active.
    /// </summary>
    static bool Underlined(string button) { return GameObject.Find(button).GetComponent<UnderlineOnSelect>().lineObject.activeSelf; }
    static float Threshold { get { return Camera.main.GetComponent<BloomOptimized>().threshold; } }

    [Fact]
    public void TheMainMenuNavigatesAndQuits_WithUnderlinesSoundsNotificationsFocusAndRefocus()
    {
        Scene.Load();
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal("Play", Selected.name);
        Assert.True(Underlined("Play"));
        AudioSource sound = AudioManager_02.Singleton.menuButtonAudioSource;
        Scene.Run("select Gallery");
        Assert.True(Underlined("Gallery"));
        Assert.False(Underlined("Play"));
        // Moving the selection plays buttonSelect on the menu button source; a submit plays
        // buttonConfirm.
        Assert.Equal("buttonSelect", sound.lastOneShot.name);

        Scene.Run("press Submit");
        Assert.Equal("buttonConfirm", sound.lastOneShot.name);
        // Submitting Gallery opens the slot screen and selects its first slot button.
        Assert.Equal("Button 1", Selected.name);
        NotificationDispatcher notifications = Object.FindObjectOfType<NotificationDispatcher>();
        notifications.InstantiateNotification(0);
        // A new notification takes the selection for its OK button, and submitting OK removes it.
        Assert.Equal("OK", Selected.name);
        Scene.Run("press Submit", "frames 1");
        Assert.Null(Object.FindObjectOfType<DismissButton>());
        notifications.InstantiateNotification(0);
        Scene.Run("frames 2");
        Assert.NotNull(Object.FindObjectOfType<DismissButton>());
        // A vertical menu move also dismisses a notification, once it has had two frames to
        // appear.
        Scene.Run("axis MenuVertical -1", "frames 1", "axis MenuVertical 0", "frames 1");
        Assert.Null(Object.FindObjectOfType<DismissButton>());

        Scene.Run("select Button 2", "press Submit");
        Assert.Equal("Play", Selected.name);
        Assert.True(Underlined("Play"));
        // Settings: the overview selects its first button, the video page its dropdown (DropDownSafetyCheck).
        Scene.Run("select Settings", "press Submit", "frames 1");
        Assert.True(Underlined("Video"));
        Scene.Run("press Submit", "frames 1");
        Assert.Equal("Resolution", Selected.name);
        Scene.Run("press MenuBack", "frames 1", "select Back", "press Submit", "frames 1");
        Assert.Equal("Play", Selected.name);
        Scene.Run("select Quit", "press Submit");
        Assert.True(Application.isQuitting);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Scene.SaveDir, "saveGame.gd")));
        // The flag is cleared so the steps after this one run as if the application had not quit.
        Application.isQuitting = false;

        Scene.Play();
        // While focus is locked nothing is selected and LoadMenu is ignored, so the player keeps
        // flying.
        FocusManager.LockFocus();
        Assert.Null(Selected);
        Scene.Run("press LoadMenu");
        Assert.Equal(LocalGameManager.PlayerState.Flying, Scene.Game.playerState);
        FocusManager.UnlockFocus();
        // Unlocking gives the selection back to Play, the object selected before the lock.
        Assert.Equal("Play", Selected.name);
        Scene.Run("press LoadMenu", "frames 1");
        Assert.Equal("Flight Overlay \"PAUSED\"", Scene.Overlay);
        Assert.Equal("Continue", Selected.name);
        // A click beside the buttons drops the selection; the game panels take it back.
        EventSystem.current.SetSelectedGameObject(null);
        // One frame is enough for the selection to return to Continue.
        Scene.Run("frames 1");
        Assert.Equal("Continue", Selected.name);
    }

    [Fact]
    public void MovingAStickSwitchesTheMenuAxesToItsJoystick_AndTheGalleryReadsIt()
    {
        Scene.Load();
        StandaloneInputModule module = EventSystem.current.GetComponent<StandaloneInputModule>();
        Assert.Equal("MenuHorizontalWASD", module.horizontalAxis);
        // Two empty slots give the gallery a second position, so a working axis can move the focus
        // to 1.
        GlobalGameManager.currentSaveGame.savedWorlds = new System.Collections.Generic.List<World> { null, null };
        Scene.Run("axis Joy2Horizontal 1", "frames 1", "axis Joy2Horizontal 0", "select Gallery", "press Submit", "frames 1");
        // One frame of Joy2 stick movement is enough to switch both menu axes of the module to
        // Joy2's names.
        Assert.Equal("Joy2MenuHorizontal", module.horizontalAxis);
        Assert.Equal("Joy2MenuVertical", module.verticalAxis);
        HorizontalScrollMenu gallery = Object.FindObjectOfType<HorizontalScrollMenu>();
        Scene.Run("axis MenuHorizontalWASD 1", "frames 20", "axis MenuHorizontalWASD 0");
        // After the switch the keyboard axis no longer moves the gallery; only Joy2MenuHorizontal
        // does.
        Assert.Equal(0, gallery.focus);
        Scene.Run("axis Joy2MenuHorizontal 1", "frames 20", "axis Joy2MenuHorizontal 0");
        Assert.Equal(1, gallery.focus);
    }

    [Fact]
    public void BloomIsHighInTheLightAndLowerNearAWall_ThePlayerWearsTheWorldsColours_AmbientTakesTheBrightness()
    {
        Scene.Load(new World(7));
        Scene.Play();
        Scene.Wait(1f);
        // After a second in open light the threshold rests at 0.8.
        Assert.Equal(0.8f, Threshold, 3);
        // A wall on the side away from the light: near it, without its shadow.
        Scene.Block(Scene.Player.transform.position + new Vector3(-3f, 0f, 50f), new Vector3(1f, 60f, 120f));
        Scene.Wait(0.5f);
        // A nearby wall lowers the threshold by half the proximity amount; for example an amount
        // of 0.4 gives 0.8 − 0.2 = 0.6.
        Assert.Equal(0.8f - 0.5f * PlayerProximeter.Singleton.proximityAmount, Threshold, 3);
        // Threshold below 0.75 means the proximity amount is above 0.1, so the wall really
        // counted.
        Assert.True(Threshold < 0.75f);

        Material head = Scene.Player.GetComponent<PlayerMaterials>().playerBodyParts.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material;
        // The head material's "_KeyColor02" takes the first colour of the current scheme.
        Assert.Equal(ColorGenerator.currentColorScheme[0], head.GetColor("_KeyColor02"));
        Color fog = PlayerParticles.Singleton.playerFogParticles.main.startColor;
        Scene.Load(new World(8));
        Scene.Play();
        // A different world gives the fog particles a different start colour.
        Assert.NotEqual(fog, PlayerParticles.Singleton.playerFogParticles.main.startColor);

        Color.RGBToHSV(RenderSettings.ambientLight, out _, out _, out float brightness);
        // Ambient brightness is the HSV value of the ambient light, 0.5 here.
        Assert.Equal(0.5f, brightness, 3);
        SettingsManager.Singleton.SetBrightness(0.8f);
        // The new brightness shows in the ambient light after one frame.
        Scene.Run("frames 1");
        Color.RGBToHSV(RenderSettings.ambientLight, out _, out _, out brightness);
        Assert.Equal(0.8f, brightness, 3);
    }

    [Fact]
    public void TheUnderlineShowsOnSelect_HidesOnDeselectAndOnSubmit_UnlessKeptOnSubmit()
    {
        Scene.Load();
        UnderlineOnSelect gallery = GameObject.Find("Gallery").GetComponent<UnderlineOnSelect>();
        Assert.False(gallery.lineObject.activeSelf);
        Scene.Run("select Gallery");
        Assert.True(gallery.lineObject.activeSelf);
        Scene.Run("select Settings");
        Assert.False(gallery.lineObject.activeSelf);
        BaseEventData data = new BaseEventData(EventSystem.current);
        UnderlineOnSelect settings = GameObject.Find("Settings").GetComponent<UnderlineOnSelect>();
        // With disableOnSubmit at its default, a submit hides the underline.
        settings.OnSubmit(data);
        Assert.False(settings.lineObject.activeSelf);
        settings.OnSelect(data);
        // With the flag cleared, a submit after a fresh select leaves the underline shown.
        settings.disableOnSubmit = false;
        settings.OnSubmit(data);
        Assert.True(settings.lineObject.activeSelf);
    }

    [Fact]
    public void TheJoystickSwitchPicksTheStickThatMoved()
    {
        Scene.Load();
        StandaloneInputModule module = EventSystem.current.GetComponent<StandaloneInputModule>();
        // Moving Joy3's stick makes joystick 3 active.
        Scene.Run("axis Joy3Vertical -1", "frames 1");
        Assert.Equal(3, InputManager.singleton.activeJoystick);
        Scene.Run("axis Joy5Horizontal 0.5", "frames 1");
        Assert.Equal(5, InputManager.singleton.activeJoystick);
        // Switching to joystick 5 also renames the module's axes to Joy5.
        Assert.Equal("Joy5MenuVertical", module.verticalAxis);
        // Joy3 returning to 0 counts as movement, so joystick 3 becomes active again.
        Scene.Run("axis Joy3Vertical 0", "frames 1");
        Assert.Equal(3, InputManager.singleton.activeJoystick);
        Assert.Equal("Joy3MenuHorizontal", module.horizontalAxis);
    }

    [Fact]
    public void TheBloomFactorIsClamped_SoTheThresholdHoldsForTheDelayThenCrossesIn1OverSpeed()
    {
        // Delay 0.5 s, speed 2: the factor stays within -1..2, and the threshold moves while it crosses 0..1.
        Scene.Load(new World(7));
        Scene.Play();
        Scene.Wait(1f);
        Assert.Equal(0.8f, Threshold, 3);
        Vector3 towardLight = -GameObject.Find("Directional Light").transform.forward;
        // A wide roof 30 units toward the light puts the player in shadow.
        GameObject roof = Scene.Block(Scene.Player.transform.position + towardLight * 30f, new Vector3(400f, 2f, 400f));
        Scene.Wait(0.4f);
        // At 0.4 s the 0.5 s delay has not passed, so the threshold is still 0.8.
        Assert.Equal(0.8f, Threshold, 3);
        Scene.Wait(1.2f);
        // By 1.6 s the delay and the 1 / 2 s crossing are over, so the threshold has dropped the
        // full 0.5 to 0.3.
        Assert.Equal(0.3f, Threshold, 3);
        Object.Destroy(roof);
        Scene.Wait(0.4f);
        // The clamp kept the factor from going past its limit, so the way back also holds for the
        // delay first.
        Assert.Equal(0.3f, Threshold, 3);
        Scene.Wait(1.2f);
        // The final value allows for whatever proximity amount applies at that moment.
        Assert.Equal(0.8f - 0.5f * PlayerProximeter.Singleton.proximityAmount, Threshold, 3);
    }

    [Fact]
    public void TheLevelBottomMarkerFadesInWithinItsStartDistance()
    {
        // Start distance 40, highest alpha 0.6, linear fade; the marker lies at height 0.
        Scene.Load();
        MeshRenderer marker = GameObject.Find("Level Bottom Marker").GetComponent<MeshRenderer>();
        float Alpha(float cameraHeight)
        {
            Camera.main.transform.position = new Vector3(0f, cameraHeight, -100f);
            Scene.Run("frames 1");
            return marker.sharedMaterial.color.a;
        }
        // Height 10 gives 0.6 × (1 − 10 / 40) = 0.45.
        Assert.Equal(0.45f, Alpha(10f), 3);
        Assert.True(marker.enabled);
        // Below the marker the alpha is at its highest, 0.6.
        Assert.Equal(0.6f, Alpha(-5f), 3);
        // At the start distance and beyond, the marker is hidden and its alpha left as it was.
        foreach (float height in new[] { 40f, 70f })
        {
            Assert.Equal(0.6f, Alpha(height), 3);
            Assert.False(marker.enabled);
        }
    }

    [Fact]
    public void TheShakeMovesTheCameraWithinItsAmount_AndRollsItAboutItsViewAxis()
    {
        Scene.Load();
        Transform camera = Camera.main.transform;
        Vector3 position = camera.position, forward = camera.forward, up = camera.up;
        Assert.True(Mathf.Abs(forward.y) > 0.1f);
        // A fixed seed gives the same shake offset on every run.
        Random.InitState(3);
        CameraController.singleton.shakeCamera(camera, 2f);
        // The shake moves the camera by no more than the amount, 2.
        Assert.True((camera.position - position).magnitude <= 2f);
        Assert.NotEqual(position, camera.position);
        CameraController.singleton.shakeCameraAroundCenter(camera, 30f);
        // A roll about the view axis keeps the forward direction but turns up.
        Assert.True(Vector3.Dot(forward, camera.forward) > 0.99999f);
        Assert.True(Vector3.Dot(up, camera.up) < 0.999f);
    }
}
