// Stand-in for the Unity engine: a plain replacement of the engine classes the game's scripts call, so
// they build and run outside Unity. Host.cs plays the player's part.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies the component's object with its components and children.
        public static T Instantiate<T>(T original) where T : Component
        {
            GameObject copy = original.gameObject.Clone();
            Host.AwakeTree(copy);
            return (T)copy.components[original.gameObject.components.IndexOf(original)];
        }

        public static void DontDestroyOnLoad(GameObject target) => Host.Root(target).kept = true;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            // A new object gets a RectTransform here, unlike Unity, which gives it a plain
            // Transform.
            components.Add(new RectTransform { gameObject = this });
            Host.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            _active = value;
            Host.AwakeTree(this);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.AwakeTree(this);
            return component;
        }

        /// <summary>
        /// Matches the bare name against every live active object, unlike Unity, which reads a name
        /// containing slashes as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.Find(o => o.name == name && o.activeInHierarchy);

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name) { _active = _active };
            copy.components.Clear();
            foreach (Component c in components)
                copy.components.Add(c.Copy(copy));
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Clone().transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy(GameObject owner)
        {
            // Fields that refer to other objects still point into the original here, unlike
            // Unity's Instantiate, which redirects references inside the copied tree to the
            // copies.
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// worldPositionStays is ignored and no position changes, unlike Unity, which adjusts the
        /// local position to keep the world position when it is true.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                t = t?.children.Find(c => c.gameObject.name == part);
            return t;
        }

        internal override Component Copy(GameObject owner)
        {
            Transform t = (Transform)base.Copy(owner);
            t.children = new List<Transform>();
            t.parent = null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            get => anchoredPosition3D;
            set => anchoredPosition3D = new Vector3(value.x, value.y, anchoredPosition3D.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine };
            routines.Add(c);
            if (!c.Step())
                routines.Remove(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routines.Remove(routine);

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

        internal override Component Copy(GameObject owner)
        {
            MonoBehaviour m = (MonoBehaviour)base.Copy(owner);
            m.awoken = m.started = false;
            m.routines = new List<Coroutine>();
            return m;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal int frame;
        float _resumeAt;

        internal bool ready => Time.realtimeSinceStartup >= _resumeAt;

        // Runs to the next yield; false once the routine has ended.
        internal bool Step()
        {
            frame = Host.frame;
            if (!routine.MoveNext())
                return false;
            // Waits on real time, unlike Unity's WaitForSeconds, which follows scaled time; any
            // other yielded value, a nested routine included, is not run or waited on here.
            _resumeAt = routine.Current is WaitForSeconds w ? Time.realtimeSinceStartup + w.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool allowSceneActivation = true;
        public float progress;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public struct Rect
    {
        public float width, height;
    }

    public static class Mathf
    {
        public static float Ceil(float f) => MathF.Ceiling(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
    }

    public enum TextAnchor { UpperLeft, MiddleCenter, MiddleRight }
    public enum SystemLanguage { English, Chinese, ChineseSimplified }

    public class SerializeField : Attribute { }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, unlike Unity, which adds the required component alongside the
        /// script.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 1136, height = 640;
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static AsyncOperation LoadLevelAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            Host.loads.Add(op);
            return op;
        }
    }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object
    {
        public Rect rect;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public static class Resources
    {
        // Files under Resources/ beside the program; the path has no extension.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(TextAsset))
            {
                return File.Exists(file + ".json") ? (T)(Object)new TextAsset(File.ReadAllText(file + ".json")) : null;
            }
            if (!File.Exists(file + ".png"))
                return null;
            // A PNG's header holds its width and height as big-endian ints at bytes 16 and 20.
            byte[] png = File.ReadAllBytes(file + ".png");
            Sprite sprite = new Sprite { name = Path.GetFileName(path), rect = new Rect { width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) } };
            return typeof(T) == typeof(SpriteRenderer) ? (T)(Object)new SpriteRenderer { sprite = sprite } : (T)(Object)sprite;
        }
    }

    public class Camera : MonoBehaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Picks the first active object that has a Camera, unlike Unity, which picks the enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Host.objects.Find(o => o.activeInHierarchy && o.GetComponent<Camera>() != null)?.GetComponent<Camera>();

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float aspect = Screen.width / (float)Screen.height;
            // Assumes an orthographic, unrotated camera, unlike Unity, which also handles
            // perspective and rotation.
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
    }

    public class AudioClip : Object { }

    // Stands in for the sound device: a sound that plays is written out as a line.
    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float time;

        public void Play()
        {
            if (!mute)
                Debug.Log("sound " + clip.name + (loop ? " (loop)" : ""));
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which halts the playing clip.
        /// </summary>
        public void Stop() { }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (!mute)
                Debug.Log("sound " + oneShot.name);
        }
    }

    public class CanvasGroup : MonoBehaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
