// Stand-in for the Unity player: holds the scene's objects, loads scenes from registered builders, runs
// frames on a simulated clock and delivers taps, drags, pause and quit to the scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string activeScene = "";
        internal static int frame;
        static bool _building;
        static Dictionary<string, (Action build, Action loaded)> _scenes = new Dictionary<string, (Action, Action)>();

        public static Action<string> onLoad;

        // build makes the scene's objects; loaded runs after their Awake, before the first frame.
        public static void Register(string scene, Action build, Action loaded = null) => _scenes[scene] = (build, loaded);

        public static void Start(string scene)
        {
            objects.Clear();
            loads.Clear();
            DOTween.tweens.Clear();
            Time.realtimeSinceStartup = 0;
            LoadScene(scene);
        }

        internal static void LoadScene(string scene)
        {
            objects.RemoveAll(o => !Root(o).kept);
            activeScene = scene;
            _scenes.TryGetValue(scene, out var s);
            _building = true;
            s.build?.Invoke();
            _building = false;
            foreach (GameObject o in objects.ToArray())
                AwakeTree(o);
            s.loaded?.Invoke();
            onLoad?.Invoke(scene);
        }

        // A path from a root object down, its own state or its parents' aside.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            GameObject root = objects.Find(o => o.transform.parent == null && o.name == parts[0]);
            return parts.Length == 1 ? root : root?.transform.FindChild(parts[1])?.gameObject;
        }

        internal static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);

        internal static void AwakeTree(GameObject go)
        {
            if (_building || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
                if (!m.awoken)
                {
                    m.awoken = true;
                    m.Send("Awake");
                }
            foreach (Transform child in go.transform.children.ToArray())
                AwakeTree(child.gameObject);
        }

        static MonoBehaviour[] Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        /// <summary>
        /// Unlike Unity's player loop, no Update or LateUpdate message reaches the scripts. A frame
        /// only starts new scripts and moves loads, coroutines and tweens on.
        /// </summary>
        public static void Frame(float dt = 1 / 60f)
        {
            frame++;
            Time.realtimeSinceStartup += dt;
            foreach (MonoBehaviour m in Behaviours())
                if (m.awoken && !m.started)
                {
                    m.started = true;
                    m.Send("Start");
                }
            // A load holds at 0.9 until its scene may be activated.
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.progress < 0.9f)
                    op.progress = Math.Min(0.9f, op.progress + dt);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.scene);
                    op.progress = 1;
                }
            }
            foreach (GameObject o in objects.Where(o => !o.activeInHierarchy))
                foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>())
                    m.routines.Clear();
            foreach (MonoBehaviour m in Behaviours())
                foreach (Coroutine c in m.routines.ToArray())
                    if (c.frame < frame && c.ready && m.routines.Contains(c) && !c.Step())
                        m.routines.Remove(c);
            DOTween.Update(dt);
        }

        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end - 0.001f)
                Frame();
        }

        // Pointer up, then click, each to the first object from go up its parents that handles it.
        public static bool Tap(GameObject go)
        {
            // No pointer-down or pointer-enter is sent before up and click, unlike Unity's
            // EventSystem.
            PointerEventData e = new PointerEventData();
            return go.activeInHierarchy && Send<IPointerUpHandler>(go, h => h.OnPointerUp(e)) | Send<IPointerClickHandler>(go, h => h.OnPointerClick(e));
        }

        public static bool Drag(GameObject go, float dx)
        {
            // No begin-drag or drag threshold is applied. One OnDrag with the whole distance is
            // followed at once by OnEndDrag, unlike Unity's EventSystem, which drags over several
            // frames.
            PointerEventData e = new PointerEventData { delta = new Vector2(dx, 0) };
            return go.activeInHierarchy && Send<IDragHandler>(go, h => h.OnDrag(e)) | Send<IEndDragHandler>(go, h => h.OnEndDrag(e));
        }

        static bool Send<T>(GameObject go, Action<T> call)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.components.OfType<T>().ToArray();
                foreach (T h in handlers)
                    call(h);
                if (handlers.Length > 0)
                    return true;
            }
            return false;
        }

        // Sends an app message such as OnApplicationPause(bool) or OnApplicationQuit to every active script.
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour m in Behaviours())
                m.Send(message, args);
        }
    }
}
