// Stand-in for Unity's drawing, sound and animation components. Nothing is drawn or played: each
// only records its state (enabled, colour, sprite, clip, isPlaying, the last animation played);
// an Animator's clip events are sent when their time comes.
// Camera keeps its projection settings and maps screen points to the world.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
    }
    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        [System.NonSerialized] bool playing;
        public bool isPlaying => playing && !AudioListener.pause;
        public void Play() => playing = true;
        public void Pause() => playing = false;
        public void Stop() => playing = false;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class Animator : Behaviour
    {
        sealed record ClipEvent(string state, float time, string function);
        [System.NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
        List<ClipEvent> events = new List<ClipEvent>();
        public string LastPlayed { get; private set; }
        /// <summary>When the last state was played (Time.time).</summary>
        public float PlayedAt { get; private set; }
        public IReadOnlyCollection<string> Triggers => triggers;
        /// <summary>Host: the state's clip calls `function` on this object `time` seconds after it starts (an animation event).</summary>
        public void AddEvent(string state, float time, string function) => events.Add(new ClipEvent(state, time, function));
        public void Play(string stateName)
        {
            LastPlayed = stateName; PlayedAt = Time.time;
            foreach (var e in events) if (e.state == stateName) Host.After(e.time, gameObject, e.function);
        }
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
    }

    public class Animation : Behaviour
    {
        public string LastPlayed { get; private set; }
        public bool Play(string animation) { LastPlayed = animation; return true; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public bool orthographic = true;
        public float farClipPlane = 1000;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var g in Host.Live())
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        /// <summary>Orthographic mapping: the screen's height spans twice orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            return transform.position + transform.right * ((p.x - Screen.width / 2f) * unit) + transform.up * ((p.y - Screen.height / 2f) * unit) + transform.forward * p.z;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<System.Action> calls = new List<System.Action>();
        public void AddListener(System.Action call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        public Events.UnityEvent onValueChanged = new Events.UnityEvent();
        [System.NonSerialized] float v;
        public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
    }
    public class Scrollbar : Behaviour
    {
        public Events.UnityEvent onValueChanged = new Events.UnityEvent();
        [System.NonSerialized] float v;
        public float value { get => v; set => v = Mathf.Clamp01(value); }
    }
    public class InputField : Behaviour
    {
        public string text = "";
    }
    /// <summary>A button's onClick (what the scene wires to a script's public method), called by the host on a tap.</summary>
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}


namespace UnityEngine.EventSystems
{
    /// <summary>Pointer down/up handlers that a scene wires to a script's public method, called by the host.</summary>
    public class EventTrigger : Behaviour
    {
        public Events.UnityEvent onPointerDown = new Events.UnityEvent();
        public Events.UnityEvent onPointerUp = new Events.UnityEvent();
    }
}
