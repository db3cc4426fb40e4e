// The start: does Unity's part for the flight scene. It builds the scene, then runs frames of
// 1/60 s and reads typed commands from standard input, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// One frame is 1/60 s, about 0.0167 s, so "frames 60" advances the scene by one second.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public static void Main()
    {
        FlightScene.Load();
        Console.WriteLine("Flight scene loaded. Commands: frames N, axis NAME VALUE, press NAME, select NAME, type TEXT, set VALUE, state, settings, quit");
        string line;
        // Reading stops either on a quit or when standard input closes. Both ways lead to Quit
        // below.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            string output;
            // Only parse failures and a missing axis value are reported, and then the loop goes
            // on. Any other exception leaves Main without Quit.
            try { output = Execute(line); }
            catch (FormatException) { output = "Not a number in: " + line; }
            catch (IndexOutOfRangeException) { output = "Missing a value in: " + line; }
            if (output != null) Console.WriteLine(output);
        }
        Quit();
    }

    /// <summary>Runs frames; stops early when the program quits.</summary>
    public static void Frames(int count)
    {
        // A count of zero or less runs no frame.
        for (int i = 0; i < count && !Application.isQuitting; i++) Engine.Frame(FrameTime);
    }

    static void Quit()
    {
        Engine.Broadcast("OnApplicationQuit");
        Console.WriteLine("Quit.");
    }

    /// <summary>Carries out one typed command; returns what it prints, if anything.</summary>
    public static string Execute(string line)
    {
        // The line splits into the command and at most one rest, so the TEXT after "type" keeps
        // its inner spaces. A blank line prints nothing.
        string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return null;
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "frames":
                Frames(int.Parse(arg, CultureInfo.InvariantCulture));
                return null;
            case "axis":
                // With no value after the name, index 1 throws IndexOutOfRangeException, which
                // Main reports as a missing value.
                string[] axisAndValue = arg.Split(' ');
                Input.SetAxis(axisAndValue[0], float.Parse(axisAndValue[1], CultureInfo.InvariantCulture));
                return null;
            case "press":
                Input.Press(arg);
                // One frame follows so the press is handled before the next command is read.
                Frames(1);
                return null;
            case "select":
                // GameObject.Find returns only active objects, hence the wording.
                GameObject target = GameObject.Find(arg);
                if (target == null) return "No active object named " + arg;
                EventSystem.current.SetSelectedGameObject(target);
                Frames(1);
                return null;
            case "type":
                InputField field = EventSystem.current.currentSelectedGameObject?.GetComponent<InputField>();
                if (field == null) return "The selected object is no input field";
                field.text = arg;
                Frames(1);
                return null;
            case "set":
                return FlightScene.SetSelected(arg);
            case "state":
                return State();
            case "settings":
                return FlightScene.SettingsState();
            case "quit":
                // Main's loop checks Application.isQuitting before it reads the next line, and
                // then calls Quit.
                Application.Quit();
                return null;
            default:
                return "Unknown command: " + parts[0];
        }
    }

    /// <summary>
    /// Null when no object of type T is found.
    /// </summary>
    static GameObject Shown<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>()?.gameObject; }

    /// <summary>What a player would see, on one line.</summary>
    public static string State()
    {
        LocalGameManager game = LocalGameManager.Singleton;
        SaveGame save = GlobalGameManager.currentSaveGame;
        GameObject player = game.player;
        string flight = player != null
            ? string.Format(CultureInfo.InvariantCulture, " position {0} speed {1:0.0}", player.transform.position, player.GetComponent<Rigidbody>().velocity.magnitude)
            : "";
        // The order is the priority: a shown tutorial panel is named before the flight overlay,
        // and the overlay before the main menu.
        GameObject overlay = new[] { Shown<TutFirstCrash>(), Shown<TutHowTo>(), Shown<TutPortals>(), game.flightOverlaycanvas, game.menuOverlayCanvas }
            .FirstOrDefault(g => g != null && g.activeInHierarchy);
        // The header is the overlay's first Text in hierarchy order. With no Text it prints as
        // empty quotes.
        string header = overlay == null ? "" : " \"" + overlay.GetComponentsInChildren<Text>().FirstOrDefault()?.text + "\"";
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        // A null world seed formats as an empty field.
        return string.Format(CultureInfo.InvariantCulture,
            "state {0} | run {1} combo {2} multiplier {3:0.##} | level {4} points {5} | highscore {6} best combo {7} | seed {8} obstacles {9} |{10} | overlay {11}{12} | selected {13}",
            game.playerState, game.ScoreThisRun, game.ScoreThisCombo, ScoreManager.Singleton.currentMultiplayer,
            save.progress.level, save.progress.points, save.highscore, save.bestCombo,
            WorldManager.currentWorld?.seed, LevelGenerator.Singleton.obstacles.Count, flight,
            overlay == null ? "none" : overlay.name, header, selected == null ? "none" : selected.name) + FlightScene.SlotsState();
    }
}
