// The host's part: the build list with each scene's builder, the Resources registry, a fresh
// start, and the typed commands (taps, drags, swipes, keys, text, waiting, prefs, show).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Registers every scene and asset with Host once, then turns each typed command into pointer,
/// touch, key or prefs actions followed by frames. Show reports the resulting state as text.
/// </summary>
public static class Game
{
    /// <summary>
    /// Makes Setup run only once per process. Start calls Setup on every launch, but registering
    /// the scenes, Shows entries and resources twice is skipped.
    /// </summary>
    static bool setUp;
    /// <summary>Where a tap lands when no place is given (the middle of the screen).</summary>
    static readonly Vector3 Centre = new Vector3(960, 540, 0);

    /// <summary>
    /// Each name is handed to Host.AddScene in this order. A name starting with "Lvl" builds the
    /// level numbered by its suffix. Levels 5, 6, 9, 10, 14 and 15 have no scene here; Setup
    /// registers them as EnvPrefs prefabs instead.
    /// </summary>
    static readonly string[] BuildList = { "Intro", "Maze2D", "IntroMultiPlayer", "MultiPlayer3D", "Tutorial", "Single",
        "Lvl1", "Lvl2", "Lvl3", "Lvl4", "Lvl7", "Lvl8", "Lvl11", "Lvl12", "Lvl13" };

    /// <summary>
    /// Each name becomes a clip that Setup registers under "Music/" plus the name.
    /// </summary>
    static readonly string[] Music = { "tavern", "Tutorial", "Western", "Cambodian", "SciFi", "Temple", "Vanishing", "Ascending",
        "Snow", "MoonlightHall", "Dungeon", "Beach", "DesertB", "TinyFairy", "FolkRound" };

    /// <summary>What `show` adds in a scene.</summary>
    static readonly Dictionary<string, Func<string>> Shows = new Dictionary<string, Func<string>> { ["Maze2D"] = Maze2DScene.Show };

    static void Setup()
    {
        if (setUp) return;
        setUp = true;
        // Tutorial builds the 3D frame with level 0. Single builds only the frame.
        var builders = new Dictionary<string, Action> { ["Intro"] = IntroScene.Build, ["Maze2D"] = Maze2DScene.Build,
            ["Tutorial"] = () => Level3DScene.Build(0), ["Single"] = Level3DScene.BuildSingle,
            ["IntroMultiPlayer"] = MultiScenes.BuildLobby, ["MultiPlayer3D"] = MultiScenes.BuildRace };
        // "Lvl11".Substring(3) gives "11", so n is 11. Because n is declared inside the loop body,
        // each lambda keeps its own level number.
        foreach (var name in BuildList.Where(n => n.StartsWith("Lvl"))) { int n = int.Parse(name.Substring(3)); builders[name] = () => Level3DScene.Build(n); }
        // All 3D level scenes share Level3DScene.Show as their extra show. MultiPlayer3D gets its
        // own combined entry below.
        foreach (var name in BuildList.Where(n => n == "Tutorial" || n == "Single" || n.StartsWith("Lvl"))) Shows[name] = Level3DScene.Show;
        foreach (var name in BuildList) Host.AddScene(name, builders.TryGetValue(name, out var b) ? b : null);
        // The lambda builds its level only when Resources is asked for "EnvPrefs/N". The foreach
        // variable is a new variable on each pass, so each entry keeps its own n.
        foreach (var n in new[] { 5, 6, 9, 10, 14, 15 }) Resources.Register("EnvPrefs/" + n, () => Host.BuildAsset(() => Level3DScene.Level(n)));
        Resources.Register("Extras/KeyMssg", () => Host.BuildAsset(Level3DScene.KeyMessage));
        Resources.Register("PlayerMulti", () => Host.BuildAsset(MultiScenes.PlayerPrefab));
        // The race scene shows the 3D level view followed by the race's own lines.
        Shows["MultiPlayer3D"] = () => Level3DScene.Show() + Environment.NewLine + MultiScenes.ShowRace();
        foreach (var m in Music) Resources.Register("Music/" + m, () => B.Clip(m));
        // n copies i because a for-loop variable is shared across passes. Without the copy, every
        // lambda would read 3 once the loop ends.
        for (int i = 0; i < 3; i++) { int n = i; Resources.Register("Heroes/Char1/" + n, () => B.Art("Char1_" + n)); }
    }

    /// <summary>A fresh launch of the game at this scene (prefs are kept: they are the phone's).</summary>
    public static void Start(string scene)
    {
        Setup();
        // Clears the host and the static state of the platform, the server, the intro-music flag
        // and the store flag. That state outlives scene loads and would otherwise carry over from
        // an earlier run.
        Host.Reset();
        PlayGamesPlatform.Reset();
        PhotonServer.Reset();
        MusicManager.IntroMusicB = false;
        BuyStore3D.ShowStore = false;
        Host.LoadScene(scene);
        Host.Frame();
    }

    /// <summary>
    /// GameObject.Find only returns active objects. The thrown ArgumentException is one of those
    /// Run catches and reports as "cannot do that".
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

    /// <summary>As in Unity, OnMouseDown/Up reach an object through an enabled collider (one with none stands for a UI part).</summary>
    static bool Pointable(GameObject g)
    {
        // An object with no colliders at all counts as pointable. One with colliders needs at
        // least one of them enabled; for example, a disabled BoxCollider alone blocks OnMouseDown
        // and OnMouseUp.
        var c2 = g.GetComponents<Collider2D>();
        var c3 = g.GetComponents<Collider>();
        return c2.Length + c3.Length == 0 || c2.Any(c => c.enabled) || c3.Any(c => c.enabled);
    }

    static void Down(GameObject g, Vector3 at)
    {
        // The position is set before sending, so handlers that read Input.mousePosition see where
        // the pointer went down.
        Input.mousePosition = at;
        if (Pointable(g)) Host.Send(g, "OnMouseDown");
        // The EventTrigger fires whether or not the object is pointable.
        g.GetComponent<EventTrigger>()?.onPointerDown.Invoke();
    }

    static void Up(GameObject g, Vector3 at)
    {
        Input.mousePosition = at;
        if (Pointable(g)) Host.Send(g, "OnMouseUp");
        g.GetComponent<EventTrigger>()?.onPointerUp.Invoke();
        // The click fires only if the object is still active after the OnMouseUp handlers. A
        // handler that hides its own object therefore cancels the click.
        if (g.activeInHierarchy && g.GetComponent<Button>() is Button b && b.enabled) b.onClick.Invoke();
    }

    /// <summary>
    /// Runs two more frames after a release, so what the release set off is processed before the
    /// next command or show.
    /// </summary>
    static void Settle() { Host.Frame(); Host.Frame(); }

    /// <summary>
    /// Down, one frame, then up, all at the screen centre.
    /// </summary>
    public static void Tap(string name) { var g = Find(name); Down(g, Centre); Host.Frame(); Up(g, Centre); Settle(); }

    public static void Drag(string name, float x1, float y1, float x2, float y2)
    {
        var g = Find(name);
        Down(g, new Vector3(x1, y1, 0));
        const int steps = 10;
        // At step i the pointer is at i/10 of the way, so step 10 lands exactly on the end point.
        for (int i = 1; i <= steps; i++)
        {
            var p = Vector3.Lerp(new Vector3(x1, y1, 0), new Vector3(x2, y2, 0), i / (float)steps);
            Input.mousePosition = p;
            if (g.GetComponent<SliderSpan>() is SliderSpan span && g.GetComponent<Slider>() is Slider s)
            {
                // Maps the pointer's x across the span to the slider range. With the intro slider
                // (600 to 1320, 0 to 100), x = 960 gives 360 / 720 × 100 = 50.
                float v = s.minValue + (p.x - span.xMin) / (span.xMax - span.xMin) * (s.maxValue - s.minValue);
                // The change event fires only when the clamped value differs. Further steps beyond
                // either end of the span therefore fire nothing.
                if (Mathf.Clamp(v, s.minValue, s.maxValue) != s.value) { s.value = v; s.onValueChanged.Invoke(); }
            }
            Host.Frame();
        }
        Up(g, new Vector3(x2, y2, 0));
        Settle();
    }

    /// <summary>One finger down at x1, moved to x2 over some frames, lifted.</summary>
    public static void Swipe(string name, float x1, float x2)
    {
        var g = Find(name);
        // A one-finger touch at mid-height (y 540): Began here, Moved for each step, Ended on
        // release.
        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(x1, 540), phase = TouchPhase.Began });
        Down(g, new Vector3(x1, 540, 0));
        Host.Frame();
        const int steps = 10;
        for (int i = 1; i <= steps; i++)
        {
            // For x1 = 200, x2 = 1200 and i = 3, the touch is at 200 + 1000 × 3 / 10 = 500.
            Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(x1 + (x2 - x1) * i / steps, 540), phase = TouchPhase.Moved });
            Host.Frame();
        }
        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(x2, 540), phase = TouchPhase.Ended });
        Up(g, new Vector3(x2, 540, 0));
        Host.Frame();
        // Clears the touches, so frames after the swipe see no finger.
        Input.SetTouches();
        Settle();
    }

    /// <summary>
    /// Parsing ignores case, so "space" and "Space" are the same key. An unknown name throws
    /// ArgumentException, which Run reports.
    /// </summary>
    public static void Key(string name) { Input.PressKey(Enum.Parse<KeyCode>(name, true)); Host.Frame(); Settle(); }

    /// <summary>What the screen shows: scene, texts, open dialogs, watched images, dimmed images, music, player, what was asked of the phone.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        // The output order is: scene, texts, slider and scrollbar values, dialogs, on, dimmed,
        // music, player, scene extras, opened URL, shown.
        sb.AppendLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        var live = Host.Objects.Where(g => g.activeInHierarchy).ToList();
        foreach (var g in live)
        {
            // A Text is preferred, then a TextMeshPro text, then an InputField. A disabled Text
            // falls through to the next check.
            string text = g.GetComponent<Text>() is Text t && t.enabled ? t.text
                : g.GetComponent<TMPro.TextMeshProUGUI>() is TMPro.TextMeshProUGUI m && m.enabled ? m.text
                : g.GetComponent<InputField>() is InputField f ? f.text : null;
            // Newlines become " / " so each object stays on one line. Empty texts are left out.
            if (!string.IsNullOrEmpty(text)) sb.AppendLine(g.name + ": " + text.Replace("\n", " / "));
        }
        // A Scrollbar wins over a Slider on the same object. Values print with at most two
        // decimals and a dot: 33.333 prints as "33.33", 0.5 as "0.5".
        foreach (var g in live)
            if (g.GetComponent<Scrollbar>() is Scrollbar bar) sb.AppendLine(g.name + " at " + bar.value.ToString("0.##", CultureInfo.InvariantCulture));
            else if (g.GetComponent<Slider>() is Slider sl) sb.AppendLine(g.name + " at " + sl.value.ToString("0.##", CultureInfo.InvariantCulture));
        sb.AppendLine("dialogs: " + string.Join(", ", live.Where(g => g.GetComponent<Dialog>() != null).Select(g => g.name)));
        // A Watched image is listed only while its Image is enabled, with the sprite's name in
        // brackets when it has one.
        sb.AppendLine("on: " + string.Join(", ", live.Where(g => g.GetComponent<Watched>() != null && g.GetComponent<Image>() is Image i && i.enabled)
            .Select(g => g.name + (g.GetComponent<Image>().sprite is Sprite s ? "[" + s.name + "]" : ""))));
        // Any enabled image with alpha below 1 is listed here, whether or not it is Watched.
        sb.AppendLine("dimmed: " + string.Join(", ", live.Where(g => g.GetComponent<Image>() is Image i && i.enabled && i.color.a < 1).Select(g => g.name)));
        // Lists every audio source that has a clip, in object order. "paused" stands for any
        // source that is not playing.
        foreach (var g in live)
            if (g.GetComponent<AudioSource>() is AudioSource a && a.clip != null)
                sb.AppendLine("music: " + a.clip.name + (a.isPlaying ? " (playing)" : " (paused)"));
        if (GameObject.FindWithTag("Player") is GameObject p) sb.AppendLine("player: " + p.transform.position);
        if (Shows.TryGetValue(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, out var scene)) sb.AppendLine(scene());
        if (Application.OpenedURL != null) sb.AppendLine("asked to open: " + Application.OpenedURL);
        if (PlayGamesPlatform.Instance?.Shown != null) sb.AppendLine("shown: " + PlayGamesPlatform.Instance.Shown);
        // TrimEnd drops the final newline.
        return sb.ToString().TrimEnd();
    }

    /// <summary>Runs one typed command and says what came of it.</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so repeated spaces between words do not shift the arguments.
        var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        // Numbers parse with the invariant culture, so "1.5" means one and a half on any machine.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            // A missing argument throws IndexOutOfRangeException, a bad number FormatException, a
            // missing object ArgumentException, and "type" on an object without an InputField
            // NullReferenceException. All four are caught below.
            switch (w[0])
            {
                case "tap": Tap(w[1]); break;
                // Leaves the pointer down after one frame; a later "up" on the same object
                // releases it.
                case "down": Down(Find(w[1]), Centre); Host.Frame(); break;
                case "up": Up(Find(w[1]), Centre); Settle(); break;
                case "drag": Drag(w[1], F(2), F(3), F(4), F(5)); break;
                case "swipe": Swipe(w[1], F(2), F(3)); break;
                case "key": Key(w[1]); break;
                // The remaining words are joined with single spaces, so runs of spaces in the
                // typed text are collapsed.
                case "type": Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); Settle(); break;
                case "wait": Host.Run(F(1)); break;
                // Only integer prefs can be set this way.
                case "set": PlayerPrefs.SetInt(w[1], int.Parse(w[2])); break;
                case "prefs": return string.Join(Environment.NewLine, PlayerPrefs.All.Select(p => p.Key + " = " + p.Value));
                case "show": return Show();
                // Commands that return text skip the "ok" reply.
                case "other": return MultiScenes.Other(w);
                default: return "unknown command: " + w[0] + " (tap, down, up, drag, swipe, key, type, wait, set, prefs, show, other)";
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
        {
            return "cannot do that: " + e.Message;
        }
        return "ok";
    }
}
