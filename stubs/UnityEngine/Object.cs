// Stand-in for Unity's UnityEngine.Object (engine not available here): == null for destroyed objects, Instantiate, Destroy.
#pragma warning disable SYSLIB0050 // Unity's own serialization rules read [Serializable]/[NonSerialized].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Unity-style object identity and cloning: a destroyed object compares equal to null, Destroy
    /// only queues the object for the engine, and Instantiate copies the original's whole
    /// hierarchy. References inside that hierarchy go to the copies, and references outside it are
    /// kept as they are. A single map from originals to copies is used throughout, so a plain
    /// serializable object that two fields share, or that sits in a cycle, stays shared in the
    /// copy. Unity instead copies such objects by value for each field, unless the field is marked
    /// [SerializeReference].
    /// </summary>
    public class Object
    {
        static int s_nextId;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] readonly int m_id = ++s_nextId;
        [NonSerialized] string m_name;
        public virtual string name { get => m_name; set => m_name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
            if (an && bn) return true;
            if (bn) return a.m_destroyed;
            if (an) return b.m_destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o == null ? m_destroyed : ReferenceEquals(this, o);
        public override int GetHashCode() => m_id;
        public override string ToString() => m_destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) Engine.s_destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.m_dontDestroy = true;
        }
        // Deep copy of a hierarchy: objects and components first, then their serialized fields with references remapped to the copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            Engine.s_defer++;
            try
            {
                GameObject copy = CopyTree(root, map, pairs);
                copy.name = root.name + "(Clone)";
                foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
            }
            finally { Engine.s_defer--; }
            GameObject made = (GameObject)map[root];
            if (Engine.s_defer == 0) Engine.RefreshTree(made);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name);
            dst.m_activeSelf = src.m_activeSelf; dst.layer = src.layer; dst.tag = src.tag;
            map[src] = dst;
            foreach (Component c in src.m_components)
            {
                Component n = c is Transform ? dst.transform : dst.AttachNew(c.GetType());
                map[c] = n; pairs.Add((c, n));
            }
            foreach (Transform child in src.transform.m_children)
                CopyTree(child.gameObject, map, pairs).transform.AttachTo(dst.transform);
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        // Unity's rule for what a field may hold to be serialized.
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsEngineType(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(object);
        }

        // Fields an Instantiate copies: every field of the engine's own classes; public or [SerializeField] fields of serializable types in the game's.
        static FieldInfo[] CopiedFields(Type type)
        {
            if (s_fields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (IsEngineType(t) || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))) list.Add(f);
                }
            return s_fields[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).m_enabled = b.m_enabled;
            foreach (FieldInfo f in CopiedFields(src.GetType()))
                if (TryClone(f.GetValue(src), IsEngineType(f.DeclaringType), map, out object v)) f.SetValue(dst, v);
        }

        // Copies a field value: references into the copied hierarchy go to the copies, containers and serializable objects are copied deeply.
        static bool TryClone(object v, bool engine, Dictionary<object, object> map, out object r)
        {
            r = v;
            if (v == null || v is string) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object m)) r = m; return true; }
            Type t = v.GetType();
            if (t.IsValueType) return true;
            if (v is Delegate d)
            {
                Delegate res = null;
                foreach (Delegate one in d.GetInvocationList())
                    res = Delegate.Combine(res, one.Target != null && map.TryGetValue(one.Target, out object tg) ? Delegate.CreateDelegate(t, tg, one.Method) : one);
                r = res; return true;
            }
            if (map.TryGetValue(v, out object done)) { r = done; return true; }
            if (t.IsArray)
            {
                var a = (Array)v; var na = Array.CreateInstance(t.GetElementType(), a.Length); map[v] = na;
                for (int i = 0; i < a.Length; i++) if (TryClone(a.GetValue(i), engine, map, out object e)) na.SetValue(e, i);
                r = na; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t); map[v] = nl;
                foreach (object e in (IList)v) nl.Add(TryClone(e, engine, map, out object ce) ? ce : null);
                r = nl; return true;
            }
            if (v is IDictionary dict)
            {
                var nd = (IDictionary)Activator.CreateInstance(t); map[v] = nd;
                foreach (DictionaryEntry e in dict) { TryClone(e.Value, engine, map, out object cv); nd[e.Key] = cv; }
                r = nd; return true;
            }
            if (Serializable(t))
            {
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyFields(v, n, map);
                r = n; return true;
            }
            return engine;
        }
    }
}
