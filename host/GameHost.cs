// The player's command layer: starts the game, steps frames, turns typed commands into the
// headset's input and prints what the screen shows. Used by Program and, in-process, by tests.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds static state shared by Start, Frame and Execute. Start must run first, since Frame reads
/// Current.Fast.
/// </summary>
public static class GameHost
{
    public class Options
    {
        public string Scene = "Splash";
        public bool Fast;
        /// <summary>
        /// The seed defaults to the tick count, so runs differ unless a seed is given.
        /// </summary>
        public int Seed = Environment.TickCount;
        public string DataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".vr-defence-host");
        public string AdServer = "http://127.0.0.1:8090/";
    }

    /// <summary>
    /// 50 frames per game second.
    /// </summary>
    public const float FrameStep = 1f / 50f;

    public static Options Current;
    // Where the ad code is pointed (scene builders set it on the ad scripts).
    public static string AdServerUrl;
    // Scene loads seen since Start, and the name of the last one.
    public static int SceneLoads;
    public static string SceneName;

    /// <summary>
    /// Frame treats a null marker, together with an active scene that has a name, as a scene just
    /// loaded. SceneLoaded then makes a new marker, so each load is reported once.
    /// </summary>
    static GameObject sceneMarker;
    /// <summary>
    /// Per Text: the value last printed and the game time it was printed at; −1 means it hasn't
    /// printed since it was recorded.
    /// </summary>
    static readonly Dictionary<Text, string> shownText = new Dictionary<Text, string>();
    static readonly Dictionary<Text, float> shownAt = new Dictionary<Text, float>();
    /// <summary>
    /// Real time measured from Start, paired with the game time at Start, so Frame can compare the
    /// two.
    /// </summary>
    static Stopwatch clock;
    static float clockStart;

    public static void Start(Options options)
    {
        Current = options;
        AdServerUrl = options.AdServer;
        // The engine is reset before anything is set, so tests calling Start again in the same
        // process begin from an empty world.
        Engine.Reset();
        Directory.CreateDirectory(options.DataDir);
        Application.persistentDataPath = options.DataDir;
        // Seeding before any scene is built makes random draws repeat for the same Seed.
        UnityEngine.Random.InitState(options.Seed);
        // These numbers match LevelPrefabs' Zombies, Civilians, Terrain and Bullets constants;
        // DesertScene.Register names layer 12.
        LayerMask.Define(8, "Zomobie");
        LayerMask.Define(9, "Civilian");
        LayerMask.Define(10, "Terrain");
        LayerMask.Define(11, "Bullet");

        SceneManager.Register("Splash", SplashScene.Build);
        SceneManager.Register(GameScenes.MainMenu, MainMenuScene.Build);
        DesertScene.Register();
        BeachScene.Register();

        // Removing the handler before adding it leaves exactly one, even after repeated Starts;
        // removing a handler that was never added is a no-op for C# events.
        AudioSource.Played -= OnPlayed;
        AudioSource.Played += OnPlayed;
        SceneLoads = 0;
        SceneName = null;
        sceneMarker = null;
        clock = Stopwatch.StartNew();
        clockStart = Time.time;

        // The first frame right after the load prints "SCENE:" for the starting scene.
        SceneManager.LoadScene(options.Scene);
        Frame();
    }

    // One frame at the fixed step, then what changed on screen; paced to real time unless fast.
    public static void Frame()
    {
        Engine.Step(FrameStep);
        // On a load frame the texts are only recorded, not printed; later frames print what
        // changed.
        if (sceneMarker == null && !string.IsNullOrEmpty(SceneManager.GetActiveScene().name))
            SceneLoaded();
        else
            PrintTexts(false);
        if (!Current.Fast)
        {
            // ahead is game time minus real time since Start. For example, after 50 frames (1 s of
            // game time) with 0.3 s of real time gone, it sleeps 0.7 s. If real time is ahead,
            // nothing waits.
            double ahead = (Time.time - clockStart) - clock.Elapsed.TotalSeconds;
            if (ahead > 0)
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
    }

    public static void Wait(float seconds)
    {
        // Half a step is taken off the end to absorb float rounding. Wait(1) from 0 stops at 0.99,
        // so exactly 50 frames run, and a 51st frame can't follow a time of 0.99999. Zero or
        // negative seconds run no frame.
        float end = Time.time + seconds - FrameStep / 2;
        while (Time.time < end)
            Frame();
    }

    // Runs one command line; prints and returns what it answers (empty when nothing).
    public static string Execute(string line)
    {
        // A null separator splits on whitespace, and the limit 2 keeps the command apart from the
        // rest of the line. So "click GameOverScreen/PlayAgainButton" gives a command and a path.
        string[] parts = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return string.Empty;
        string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        string answer = string.Empty;
        GameObject target;
        switch (parts[0])
        {
            case "click":
                if ((target = FindActive(arg)) == null)
                    answer = Unknown(arg);
                else
                    GazePointer.Click(target);
                break;
            case "gaze":
                if (arg.Length == 0)
                    GazePointer.Gaze(null);
                else if ((target = FindActive(arg)) == null)
                    answer = Unknown(arg);
                else
                    GazePointer.Gaze(target);
                break;
            case "look":
                if ((target = FindActive(arg)) == null)
                    answer = Unknown(arg);
                else
                    LookAt(target.transform.position);
                break;
            case "turn":
                // Number throws on text that isn't a number, and a bare "turn" has no angles[0];
                // Execute catches neither.
                string[] angles = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Turn(Number(angles[0]), angles.Length > 1 ? Number(angles[1]) : 0);
                break;
            case "tap":
                // The button is down for one frame and up on the next, so the game sees a press
                // and a release.
                Input.SetButton("Fire1", true);
                Frame();
                Input.SetButton("Fire1", false);
                Frame();
                break;
            case "hold":
                Input.SetButton("Fire1", true);
                // The button stays down for the given game seconds, then one more frame passes
                // after release.
                Wait(Number(arg));
                Input.SetButton("Fire1", false);
                Frame();
                break;
            case "swipe":
                OVRTouchpad.TouchEvent touch;
                // Enum.TryParse with true ignores case, so "left" and "Left" both work.
                if (Enum.TryParse(arg, true, out touch))
                {
                    OVRTouchpad.RaiseTouch(touch);
                    Frame();
                }
                else
                    answer = "swipe left|right|up|down";
                break;
            case "key":
                KeyCode key;
                if (Enum.TryParse(arg, true, out key))
                {
                    Input.PressKey(key);
                    Frame();
                }
                else
                    answer = "unknown key " + arg;
                break;
            case "wait":
                Wait(Number(arg));
                break;
            case "show":
                answer = Show();
                break;
            case "quit":
                break;
            default:
                answer = "commands: click NAME, gaze [NAME], look NAME, turn YAW [PITCH], tap, hold S, swipe DIR, key NAME, wait S, show, quit";
                break;
        }
        if (answer.Length > 0)
            Console.Out.WriteLine(answer);
        return answer;
    }

    // The first active object whose name, or whose path's end (a/b/c), matches.
    public static GameObject FindActive(string path)
    {
        // The leading "/" makes "b/c" match "a/b/c" but not "ab/c". The first match in
        // Engine.AllGameObjects order wins, and inactive objects are skipped.
        foreach (GameObject go in Engine.AllGameObjects)
            if (go.activeInHierarchy && ("/" + PathOf(go)).EndsWith("/" + path))
                return go;
        return null;
    }

    public static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            path = t.gameObject.name + "/" + path;
        return path;
    }

    // Turns the head (the main camera) to yaw and pitch in degrees.
    public static void Turn(float yaw, float pitch)
    {
        if (Camera.main == null)
        {
            Console.Out.WriteLine("no main camera");
            return;
        }
        // Local angles, so they are relative to the camera's parent; Player makes the head camera
        // at the root.
        Camera.main.transform.localEulerAngles = new Vector3(pitch, yaw, 0);
    }

    public static void LookAt(Vector3 point)
    {
        if (Camera.main == null)
        {
            // With no main camera, Turn prints "no main camera" and nothing turns.
            Turn(0, 0);
            return;
        }
        Vector3 d = point - Camera.main.transform.position;
        // Yaw 0 is north (+z) and 90 is east (+x).
        float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
        // Pitch is negated because a positive x rotation tilts down. From the head at (0, 60, 0)
        // toward the insta-clear target at (0, 8, 0), d is (0, −52, 0), so pitch is 90 and the
        // head looks straight down.
        float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
        // Adding 360 before the modulo maps negative angles into 0 to 360; for example −30 becomes
        // 330.
        Turn((yaw + 360f) % 360f, (pitch + 360f) % 360f);
    }

    public static string Show()
    {
        StringBuilder s = new StringBuilder("scene " + SceneManager.GetActiveScene().name);
        // Sorted so output is alphabetical and stable, and equal labels merge into one line with a
        // count, such as "x3".
        SortedDictionary<string, int> drawn = new SortedDictionary<string, int>();
        foreach (GameObject go in Engine.AllGameObjects)
        {
            if (!go.activeInHierarchy)
                continue;
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled)
                s.Append("\n  text ").Append(Label(go)).Append(": ").Append(text.text);
            Button button = go.GetComponent<Button>();
            if (button != null)
                s.Append("\n  button ").Append(go.name).Append(!button.enabled ? " (disabled)" : button.interactable ? "" : " (not interactable)");
            Renderer renderer = go.GetComponent<Renderer>();
            Image image = go.GetComponent<Image>();
            // An enabled Image takes precedence over a Renderer. Images are labelled parent/name,
            // and renderers by their own name.
            string shown = image != null && image.enabled ? Label(go) : renderer != null && renderer.enabled ? go.name : null;
            if (shown != null)
                drawn[shown] = drawn.TryGetValue(shown, out int n) ? n + 1 : 1;
        }
        foreach (KeyValuePair<string, int> d in drawn)
            s.Append("\n  drawn ").Append(d.Key).Append(d.Value > 1 ? " x" + d.Value : "");
        return s.ToString();
    }

    static void SceneLoaded()
    {
        SceneLoads++;
        SceneName = SceneManager.GetActiveScene().name;
        Console.Out.WriteLine("SCENE: " + SceneName);
        // Made after the load, so it belongs to the new scene's objects.
        sceneMarker = new GameObject("(host scene marker)");
        shownText.Clear();
        shownAt.Clear();
        PrintTexts(true);
    }

    // Each visible Text whose value differs from the one last printed, at most once a game second.
    // On a scene load every text counts as unprinted, so the next frame shows the first screen.
    static void PrintTexts(bool sceneLoaded)
    {
        foreach (GameObject go in Engine.AllGameObjects)
        {
            Text text = go.GetComponent<Text>();
            if (text == null)
                continue;
            string last;
            // A Text seen for the first time outside a load only has its current value stored, so
            // just its later changes print.
            if (sceneLoaded || !shownText.TryGetValue(text, out last))
            {
                // On a load the stored value is empty and the time −1, so any non-empty active
                // text differs and passes the one-second check on the next frame.
                shownText[text] = sceneLoaded ? string.Empty : text.text;
                shownAt[text] = -1f;
                continue;
            }
            // Inactive or disabled texts are skipped without being recorded, so a change made
            // while hidden prints once the text shows. A text changed twice within a second prints
            // the first change, then its latest value a second later.
            if (last == text.text || !text.isActiveAndEnabled || Time.time - shownAt[text] < 1f)
                continue;
            shownText[text] = text.text;
            shownAt[text] = Time.time;
            Console.Out.WriteLine("TEXT " + Label(go) + ": " + text.text);
        }
    }

    static string Label(GameObject go)
    {
        Transform parent = go.transform.parent;
        return parent == null ? go.name : parent.gameObject.name + "/" + go.name;
    }

    static void OnPlayed(AudioSource source)
    {
        if (source.clip != null)
            Console.Out.WriteLine("SOUND: " + source.clip.name);
    }

    static string Unknown(string name)
    {
        return "no active object " + name;
    }

    static float Number(string s)
    {
        // Invariant culture makes "0.5" parse the same under every locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
