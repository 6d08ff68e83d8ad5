// Stand-in for the Unity player's frame loop, scene list and input devices: the engine stand-in's host API (not Unity API) for the Player and the tests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every Step advances time by exactly one FrameStep, unlike Unity, where the time between
    /// frames varies with the real frame rate.
    /// </summary>
    public static class Engine
    {
        public const float FrameStep = 1f / 30f;
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Object> s_destroyQueue = new List<Object>();
        internal static int s_defer, s_buildingAsset;
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> s_prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static bool s_inStep, s_loading;
        static string s_pendingScene;
        internal static string s_sceneName = "";

        public static bool quitRequested { get; internal set; }
        public static IEnumerable<GameObject> Roots => s_objects.Where(g => g.transform.m_parent == null).ToArray();

        public static void Reset()
        {
            for (int i = 0; i < 10 && s_objects.Count > 0; i++) foreach (GameObject g in Roots) DestroyNow(g);
            foreach (GameObject g in s_prefabs.Values) g.m_destroyed = true;
            s_objects.Clear(); s_destroyQueue.Clear(); s_prefabs.Clear(); Coroutine.s_all.Clear(); Physics.s_overlaps.Clear();
            s_defer = s_buildingAsset = 0; s_pendingScene = null; s_sceneName = ""; s_inStep = s_loading = false; quitRequested = false;
            Time.Reset(); Input.Reset(); WWW.s_pending.Clear(); PlayerPrefs.Unload();
        }

        public static void RegisterScene(string name, Action build) => s_scenes[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) { s_prefabBuilders[path] = build; s_prefabs.Remove(path); }

        internal static GameObject LoadPrefab(string path)
        {
            if (s_prefabs.TryGetValue(path, out GameObject go)) return go;
            if (!s_prefabBuilders.TryGetValue(path, out var build)) return null;
            s_buildingAsset++; s_defer++;
            try { go = build(); } finally { s_buildingAsset--; s_defer--; }
            MarkAsset(go);
            return s_prefabs[path] = go;
        }
        static void MarkAsset(GameObject g)
        {
            g.m_isAsset = true; s_objects.Remove(g);
            foreach (Transform c in g.transform.m_children) MarkAsset(c.gameObject);
        }

        // Inside a frame (or while a scene is being built) the load waits for the frame's end, as Unity loads on the next frame.
        internal static void LoadScene(string name)
        {
            if (!s_scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            s_pendingScene = name;
            // Outside a frame and outside a scene build, the scene loads before this call returns,
            // unlike Unity, whose LoadScene finishes the load in a later frame.
            if (!s_inStep && !s_loading) LoadPendingScene();
        }
        static void LoadPendingScene()
        {
            while (s_pendingScene != null)
            {
                string name = s_pendingScene; s_pendingScene = null; s_loading = true;
                try
                {
                    foreach (GameObject g in Roots) if (!g.m_dontDestroy) DestroyNow(g);
                    s_sceneName = name;
                    s_defer++;
                    try { s_scenes[name](); } finally { s_defer--; }
                    if (s_defer == 0) foreach (GameObject g in Roots) RefreshTree(g);
                }
                finally { s_loading = false; }
            }
        }

        // Awake/OnEnable/OnDisable for every component under g, as its active state now says.
        internal static void RefreshTree(GameObject g)
        {
            if (g.m_isAsset || g.m_destroyed) return;
            bool active = g.activeInHierarchy;
            foreach (Component c in g.m_components.ToArray()) c.Refresh(active);
            foreach (Transform ch in g.transform.m_children.ToArray()) RefreshTree(ch.gameObject);
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.m_destroyed) return;
            if (o is GameObject g)
            {
                foreach (Component c in g.m_components.ToArray()) Destroyed(c);
                foreach (Transform ch in g.transform.m_children.ToArray()) DestroyNow(ch.gameObject);
                g.m_destroyed = true;
                g.transform.AttachTo(null);
                s_objects.Remove(g);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c) { Destroyed(c); c.gameObject.m_components.Remove(c); }
            else o.m_destroyed = true;
        }
        static void Destroyed(Component c)
        {
            if (c.m_destroyed) return;
            if (c is Behaviour b && b.m_enableCalled) { b.m_enableCalled = false; b.OnEngineDisable(); Lifecycle.Send(c, Lifecycle.OnDisable); }
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); if (mb.m_awoken) Lifecycle.Send(c, Lifecycle.OnDestroy); }
            c.m_destroyed = true;
        }

        public static void Step()
        {
            s_inStep = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                var comps = new List<Component>();
                foreach (GameObject g in s_objects) if (g.activeInHierarchy) comps.AddRange(g.m_components);
                foreach (Component c in comps)
                    if (c is MonoBehaviour mb && !mb.m_started && mb.isActiveAndEnabled) { mb.m_started = true; Lifecycle.Send(mb, Lifecycle.Start); }
                // Trigger messages go out once per frame here, before Update, whereas Unity sends
                // them from its physics step, which can run zero, one or several times in a frame.
                Physics.DispatchTriggers();
                foreach (Component c in comps) if (c is MonoBehaviour mb && mb.m_started && mb.isActiveAndEnabled) Lifecycle.Send(mb, Lifecycle.Update);
                foreach (Component c in comps) if (!c.m_destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.m_enabled)) c.EngineUpdate();
                Coroutine.ResumeAll(false);
                foreach (Component c in comps) if (c is MonoBehaviour mb && mb.m_started && mb.isActiveAndEnabled) Lifecycle.Send(mb, Lifecycle.LateUpdate);
                Coroutine.ResumeAll(true);
                while (s_destroyQueue.Count > 0) { Object[] due = s_destroyQueue.ToArray(); s_destroyQueue.Clear(); foreach (Object o in due) DestroyNow(o); }
            }
            finally { s_inStep = false; }
            if (!s_loading) LoadPendingScene();
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FrameStep * 0.5f;
            while (Time.time < end) { WWW.WaitPending(); Step(); }
        }

        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            float end = Time.time + maxSeconds;
            while (!cond())
            {
                if (Time.time >= end) return false;
                WWW.WaitPending();
                Step();
            }
            return true;
        }

        public static void PressKey(KeyCode key) => Input.s_pendingKeys.Add(key);
        public static void Tap(Vector3 screenPos)
        {
            Input.s_mouseQueue.Enqueue((screenPos, true, false, true));
            Input.s_mouseQueue.Enqueue((screenPos, false, true, false));
        }
        public static void Drag(Vector3 from, Vector3 to)
        {
            const int frames = 10;
            Input.s_mouseQueue.Enqueue((from, true, false, true));
            for (int i = 1; i <= frames; i++) Input.s_mouseQueue.Enqueue((from + (to - from) * (i / (float)frames), false, false, true));
            Input.s_mouseQueue.Enqueue((to, false, true, false));
        }
    }
}
