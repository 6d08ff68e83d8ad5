// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (engine not available here): lifecycle messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        // Called when the object's active state or the component's enabled state may have changed.
        internal virtual void Refresh(bool goActive) { }
        // Per-frame work of the engine's own components (agents, animations, sounds...).
        internal virtual void EngineUpdate() { }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_enabled = true, m_enableCalled;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; if (Engine.s_defer == 0 && !gameObject.m_isAsset) Refresh(gameObject.activeInHierarchy); }
        }
        public bool isActiveAndEnabled => m_enabled && !m_destroyed && gameObject.activeInHierarchy;
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
        internal override void Refresh(bool goActive)
        {
            if (m_destroyed) return;
            if (this is MonoBehaviour mb && goActive && !mb.m_awoken)
            {
                mb.m_awoken = true;
                Lifecycle.Send(this, Lifecycle.Awake);
                if (m_destroyed) return;
                goActive = gameObject.activeInHierarchy;
            }
            bool on = goActive && m_enabled;
            if (on && !m_enableCalled) { m_enableCalled = true; OnEngineEnable(); Lifecycle.Send(this, Lifecycle.OnEnable); }
            else if (!on && m_enableCalled) { m_enableCalled = false; OnEngineDisable(); Lifecycle.Send(this, Lifecycle.OnDisable); }
            if (!goActive && this is MonoBehaviour m2) m2.StopAllCoroutines();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Coroutine.s_all.Add(co);
            co.Advance();
            return co;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in Coroutine.s_all) if (c.m_owner == this) c.m_done = true; }
    }

    // The one dispatcher of Unity's messages: methods found by name on the script's class (any access, base classes too), cached.
    internal static class Lifecycle
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, LateUpdate = 4, OnDisable = 5, OnDestroy = 6, OnTriggerEnter = 7;
        static readonly string[] s_names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnTriggerEnter" };
        static readonly Dictionary<Type, MethodInfo[]> s_cache = new Dictionary<Type, MethodInfo[]>();

        internal static MethodInfo Find(Type type, int msg)
        {
            if (!s_cache.TryGetValue(type, out var ms))
            {
                ms = new MethodInfo[s_names.Length];
                for (int i = 0; i < s_names.Length; i++)
                    for (Type t = type; ms[i] == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (m.Name == s_names[i] && m.GetParameters().Length == (i == OnTriggerEnter ? 1 : 0)) { ms[i] = m; break; }
                s_cache[type] = ms;
            }
            return ms[msg];
        }

        internal static void Send(Component c, int msg, object arg = null)
        {
            if (!(c is MonoBehaviour mb)) return;
            MethodInfo m = Find(c.GetType(), msg);
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, arg == null ? null : new[] { arg });
                if (r is IEnumerator e && msg == Start) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }
    }
}
