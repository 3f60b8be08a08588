/*
 * Stand-in for Unity's rendering, camera, sound and animation components and its static services
 * (Time, Screen, Input, Debug, Application, PlayerPrefs). Rendering only keeps its values; sounds
 * and URLs are printed; PlayerPrefs live in memory and in the file that PLAYERPREFS_FILE names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Vector2 size;
        public Sprite(string name, float width = 1, float height = 1) { this.name = name; size = new Vector2(width, height); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        /// <summary>
        /// Unity sizes this box from the rendered mesh, but this stub always returns a box of zero
        /// size centred on the transform position.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
        public override Bounds bounds
        {
            get
            {
                Vector2 s = sprite == null ? Vector2.zero : sprite.size;
                Vector3 l = transform.lossyScale;
                // The sprite size is taken as world units and scaled by the absolute lossy scale,
                // so rotation and the sprite's pivot are ignored; Unity's bounds account for both.
                return new Bounds(transform.position, new Vector3(s.x * Math.Abs(l.x), s.y * Math.Abs(l.y), 0));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        public Vector3[] positions = new Vector3[0];
        public float startWidth, endWidth;
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    /// <summary>
    /// Clear has an empty body, because this stub keeps no trail points to remove.
    /// </summary>
    public class TrailRenderer : Renderer { public void Clear() { } }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public float aspect { get { return Screen.width / (float)Screen.height; } }
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        /// <summary>
        /// The stub ignores the orthographic flag and the camera's rotation, so it always maps as
        /// an unrotated orthographic camera would; in Unity a perspective camera projects
        /// differently.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }
    }

    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        string Clip { get { return clip == null ? "(none)" : clip.name; } }
        /// <summary>
        /// No sound is produced; Play, Pause and PlayOneShot only print a line, and Stop prints
        /// nothing.
        /// </summary>
        public void Play() { isPlaying = true; Console.WriteLine($"[audio] {name} plays {Clip} at volume {volume:0.##}"); }
        public void Pause() { if (isPlaying) Console.WriteLine($"[audio] {name} pauses {Clip}"); isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { Console.WriteLine($"[audio] {name} plays once {oneShot.name} at volume {volume:0.##}"); }
    }

    /// <summary>A clip of the host's: a length, position keys on its object, and events that send a method to it.</summary>
    public class AnimationClip : Object
    {
        public float length;
        public bool loop;
        public readonly List<(float time, Vector3 position)> keys = new List<(float, Vector3)>();
        public readonly List<(float time, string method)> events = new List<(float, string)>();
        public AnimationClip(string name, float length, bool loop = false) { this.name = name; this.length = length; this.loop = loop; }
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> all = new List<Animator>();
        public List<AnimationClip> clips = new List<AnimationClip>();
        public string defaultClip;
        AnimationClip mCurrent;
        float mTime;
        bool mDone;
        int mPlays;
        public string currentClip { get { return mCurrent == null ? null : mCurrent.name; } }

        public void Play(string stateName)
        {
            mCurrent = clips.FirstOrDefault(c => c.name == stateName);
            mTime = 0;
            mDone = false;
            mPlays++;
        }
        internal override void OnActivated() { if (defaultClip != null) Play(defaultClip); }

        internal void Advance(float dt)
        {
            if (destroyed) { all.Remove(this); return; }
            if (mCurrent == null || mDone || !isActiveAndEnabled) return;
            AnimationClip clip = mCurrent;
            int plays = mPlays;
            float to = mTime + dt;
            if (to < clip.length) { Fire(clip, mTime, to, false); mTime = to; }
            else if (!clip.loop) { Fire(clip, mTime, clip.length, true); mTime = clip.length; mDone = plays == mPlays; }
            else
            {
                Fire(clip, mTime, clip.length, false);
                mTime = to - clip.length;
                if (plays == mPlays) Fire(clip, 0, mTime, false);
            }
            if (plays != mPlays) return;
            if (clip.keys.Count > 0) transform.localPosition = Sample(clip, mTime);
        }

        void Fire(AnimationClip clip, float from, float to, bool inclusive)
        {
            int plays = mPlays;
            foreach (var e in clip.events.ToArray())
                if (plays == mPlays && e.time >= from && (e.time < to || inclusive && e.time <= to)) gameObject.SendMessage(e.method);
        }

        static Vector3 Sample(AnimationClip clip, float t)
        {
            var k = clip.keys;
            if (t <= k[0].time) return k[0].position;
            for (int i = 1; i < k.Count; i++)
                if (t <= k[i].time) return Vector3.Lerp(k[i - 1].position, k[i].position, (t - k[i - 1].time) / (k[i].time - k[i - 1].time));
            return k[k.Count - 1].position;
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 second every frame, unlike Unity, where deltaTime is the measured time of
        /// the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1280 by 720, whatever the display.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool held, wasHeld;
        static readonly List<Touch> current = new List<Touch>();
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is tracked; any other button always reads false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static int touchCount { get { return current.Count; } }
        public static Touch[] touches { get { return current.ToArray(); } }

        /// <summary>The host's mouse: button 0 held or not, at a pixel.</summary>
        public static void SetMouse(bool down, float x, float y) { held = down; mousePosition = new Vector3(x, y, 0); }

        /// <summary>The host's touch: a lifted touch stays listed until the frame ends.</summary>
        public static void SetTouch(int id, TouchPhase phase, float x, float y)
        {
            current.RemoveAll(t => t.fingerId == id);
            current.Add(new Touch { fingerId = id, phase = phase, position = new Vector2(x, y) });
        }

        /// <summary>
        /// Every active EventTrigger receives every touch, wherever the touch is; Unity sends
        /// pointer events only to the object under the pointer.
        /// </summary>
        internal static void DispatchTouches()
        {
            foreach (Touch t in current.ToArray())
                foreach (EventSystems.EventTrigger trigger in Host.All<EventSystems.EventTrigger>())
                {
                    if (!trigger.isActiveAndEnabled) continue;
                    if (t.phase == TouchPhase.Began) trigger.onPointerDown?.Invoke();
                    else if (t.phase == TouchPhase.Moved) trigger.onDrag?.Invoke();
                    else if (t.phase == TouchPhase.Ended) trigger.onPointerUp?.Invoke();
                }
        }

        internal static void EndFrame()
        {
            wasHeld = held;
            current.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < current.Count; i++) { Touch t = current[i]; t.phase = TouchPhase.Stationary; current[i] = t; }
        }
        internal static void Clear() { held = wasHeld = false; current.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// Nothing is opened; the URL is only printed.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static Dictionary<string, string> Values { get { if (values == null) Load(); return values; } }
        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

        static void Load()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { values = new Dictionary<string, string>(); }
        /// <summary>
        /// Only an explicit Save writes the tab-separated file; Unity also writes PlayerPrefs when
        /// the application quits, and this stub does not.
        /// </summary>
        public static void Save() { File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value)); }
    }
}
