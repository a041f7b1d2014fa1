// Stand-in for Unity's runtime services: Time (fixed 0.02 s step), Input (set by the host),
// Screen, Application (Quit and OpenURL are recorded), PlayerPrefs (in memory, or kept in a file
// the host names), Random (with InitState), Debug, Resources (a registry the host fills),
// SceneManager, and WWW (a real HTTP GET through HttpClient, which honours HTTP_PROXY).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; time = frameCount * deltaTime; }
        internal static void Reset() { frameCount = 0; time = 0; }
    }

    public enum KeyCode { None, Escape, Space, Return, Backspace }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>Host: the key reads as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        /// <summary>Host: the touches of the coming frame.</summary>
        public static void SetTouches(params Touch[] t) => touches = t;
        internal static void EndFrame() => down.Clear();
        internal static void Reset() { down.Clear(); touches = new Touch[0]; mousePosition = Vector3.zero; }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        /// <summary>
        /// Setting sleepTimeout, orientation or the autorotate flags only stores the value in this
        /// stub; in Unity they change how the device dims its screen and which way it turns the
        /// display.
        /// </summary>
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class Application
    {
        internal static bool quitAsked;
        /// <summary>The last address a script asked to open (the phone would open it outside the app).</summary>
        public static string OpenedURL { get; private set; }
        public static bool QuitAsked => quitAsked;
        public static void Quit() => quitAsked = true;
        public static void OpenURL(string url) => OpenedURL = url;
        public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        public static int levelCount => SceneManagement.SceneManager.sceneCountInBuildSettings;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        internal static void Reset() { quitAsked = false; OpenedURL = null; }
    }

    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>();
        static string file;
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        /// <summary>
        /// Each SetInt rewrites the whole file at once when UseFile has named one; Unity keeps
        /// changes in memory and writes them to disk only on PlayerPrefs.Save or when the
        /// application quits.
        /// </summary>
        public static void SetInt(string key, int value) { ints[key] = value; Save(); }
        /// <summary>Host: every pref with its value.</summary>
        public static IReadOnlyDictionary<string, int> All => ints;
        /// <summary>Host: clears the prefs, then keeps them in this file (null: in memory only).</summary>
        public static void UseFile(string path)
        {
            ints.Clear(); file = path;
            if (path != null && File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                {
                    var p = line.Split('=');
                    if (p.Length == 2 && int.TryParse(p[1], out var v)) ints[p[0]] = v;
                }
        }
        static void Save() { if (file != null) File.WriteAllLines(file, ints.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>Integers: max excluded (min when the range is empty).</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>Floats: both ends included.</summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
        /// <summary>
        /// The context object is ignored in this stub; Unity uses it to highlight that object in
        /// the editor when the message is selected.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogError(object message) => Console.Error.WriteLine("[error] " + message);
        public static void LogError(object message, Object context) => LogError(message);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> makers = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        /// <summary>Host: what Resources holds under a path (made on first load).</summary>
        public static void Register(string path, Func<Object> make) => makers[path] = make;
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var o) && o) return o;
            if (!makers.TryGetValue(path, out var make)) return null;
            return loaded[path] = make();
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var l = new List<T>();
            foreach (var key in makers.Keys.Where(k => k == path || k.StartsWith(path + "/")).OrderBy(k => k, StringComparer.Ordinal))
                if (Load(key) is T t) l.Add(t);
            return l.ToArray();
        }
        internal static void Reset() => loaded.Clear();
    }

    public class WWW : IDisposable
    {
        readonly HttpClient client;
        readonly Task<string> task;
        public string error { get; private set; }
        public string text { get; private set; }
        public bool isDone => task.IsCompleted;

        public WWW(string url)
        {
            // The proxy is read at each request, so a run may point it at a listener on this machine.
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
            client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            task = client.GetStringAsync(url);
        }

        public void Dispose() => client.Dispose();

        internal void Wait()
        {
            if (text != null || error != null) return;
            try { text = task.GetAwaiter().GetResult(); }
            catch (Exception e) { error = e.Message; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;
        public static int sceneCountInBuildSettings => Host.BuildList.Count;
        /// <summary>Done at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(Host.SceneName(sceneBuildIndex) ?? ("#" + sceneBuildIndex));
        internal static void RaiseLoaded() => sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        internal static void ClearListeners() => sceneLoaded = null;
    }
}
