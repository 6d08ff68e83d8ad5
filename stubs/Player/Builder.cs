// Stand-in for the Unity editor's scene and prefab files: short helpers that make the objects a scene holds.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // A component's object is made inactive, the component added and its fields set (type defaults, then the
    // caller's, then blank children for the references left plain), and only then activated, so Awake sees the
    // fields as in Unity. Objects under a parent that is still being built wake with that parent.
    public static class Builder
    {
        const int MaxDepth = 4;
        static readonly Dictionary<Type, Action<Component>> ms_defaults = new Dictionary<Type, Action<Component>>();
        static readonly Type[] ms_plain = { typeof(Button), typeof(Text), typeof(Image), typeof(Toggle), typeof(InputField) };

        static readonly HashSet<Type> ms_parts = new HashSet<Type>();
        static readonly HashSet<(Type, string)> ms_leave = new HashSet<(Type, string)>();
        static readonly Dictionary<(Type, string), object> ms_captions = new Dictionary<(Type, string), object>();

        // What every T built here gets, as its prefab would hold it (array lengths, labels, values).
        public static void Defaults<T>(Action<T> set) where T : Component
        {
            ms_defaults[typeof(T)] = c => set((T)c);
        }

        // Defaults, and a plain T reference may be filled with a blank child (as dialogs and lists are).
        public static void Part<T>(Action<T> set = null) where T : Component
        {
            if (null != set) Defaults(set);
            ms_parts.Add(typeof(T));
        }

        // Fields of T the game fills itself at run time (e.g. a loading box it opens): never given a blank child.
        public static void Leave<T>(params string[] fields)
        {
            foreach (string f in fields) ms_leave.Add((typeof(T), f));
        }

        // The caption a blank button, toggle or object (a picture) made for a field of that name gets (of T only, or of any type):
        // an int is a string table index (a localised UIShowText label), a string a fixed label.
        public static void Caption(string field, object caption) => ms_captions[(null, field)] = caption;
        public static void Caption<T>(string field, object caption) => ms_captions[(typeof(T), field)] = caption;

        // A plain object; a UI one (a root, or under a UI object) has a RectTransform, a world one (rect false) not.
        public static GameObject Obj(string name, Transform parent = null, bool active = true, bool? rect = null)
        {
            GameObject go = (rect ?? (null == parent || parent is RectTransform)) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (null != parent) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        // An object "name" carrying T: defaults, set, blank children for plain references, then activated.
        public static T Add<T>(string name, Transform parent = null, Action<T> set = null, bool active = true) where T : Component
        {
            GameObject go = Obj(name, parent, false);
            T c = Make<T>(go, set);
            go.SetActive(active);
            return c;
        }

        // T added to an object being built (a second component); the object's activation wakes it.
        public static T AddTo<T>(GameObject go, Action<T> set = null) where T : Component
        {
            return Make<T>(go, set);
        }

        static T Make<T>(GameObject go, Action<T> set) where T : Component
        {
            T c = go.AddComponent<T>();
            Setup(c);
            set?.Invoke(c);
            Fill(c);
            return c;
        }

        static void Setup(Component c)
        {
            for (Type t = c.GetType(); null != t && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (ms_defaults.TryGetValue(t, out var set)) { set(c); break; }
            }
        }

        // Blank children, named after their fields, for the plain references of c that can be blank.
        public static void Fill(Component c, int depth = 0)
        {
            for (Type t = c.GetType(); null != t && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && null == f.GetCustomAttribute<SerializeField>()) continue;
                    if (ms_leave.Contains((t, f.Name))) continue;
                    object v = f.GetValue(c);
                    if (v is UnityEngine.Object o ? o != null : null != v) continue;
                    object made = Blank(f.FieldType, f.Name, c.transform, depth);
                    if (null == made) continue;
                    f.SetValue(c, made);
                    if (!(made is Text || made is Image || made is InputField) && (ms_captions.TryGetValue((t, f.Name), out object cap) || ms_captions.TryGetValue((null, f.Name), out cap)))
                    {
                        if (made is GameObject g) g.AddComponent<Text>().text = cap.ToString();   // a picture shows as its text
                        else CaptionOn(((Component)made).transform, cap);
                    }
                }
            }
        }

        static object Blank(Type type, string name, Transform parent, int depth)
        {
            if (type == typeof(GameObject)) return Obj(name, parent);
            if (type == typeof(Transform) || type == typeof(RectTransform)) return Obj(name, parent).transform;
            if (Array.IndexOf(ms_plain, type) >= 0) return Obj(name, parent).AddComponent(type);
            if (depth >= MaxDepth || !IsFillable(type)) return null;
            GameObject go = Obj(name, parent, false);
            Component c = go.AddComponent(type);
            Setup(c);
            Fill(c, depth + 1);
            go.SetActive(true);
            return c;
        }

        // Dialogs, lists and the registered parts; never the scene's singletons.
        static bool IsFillable(Type type)
        {
            for (Type t = type; null != t; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(MonoSingletonBase<>)) return false;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return false;
            if (typeof(UIBaseDlg).IsAssignableFrom(type) || typeof(UIList).IsAssignableFrom(type)) return true;
            return ms_parts.Contains(type);
        }

        // n children "name0".."name{n-1}" carrying T (built as with Add, waking with their parent).
        public static T[] Many<T>(Transform parent, string name, int n, Action<T, int> set = null) where T : Component
        {
            T[] list = new T[n];
            for (int i = 0; i < n; ++i)
            {
                int index = i;
                list[i] = Add<T>(name + i, parent, c => set?.Invoke(c, index));
            }
            return list;
        }

        // n plain children "name0".."name{n-1}".
        public static GameObject[] Objs(Transform parent, string name, int n)
        {
            GameObject[] list = new GameObject[n];
            for (int i = 0; i < n; ++i) list[i] = Obj(name + i, parent);
            return list;
        }

        // A fixed caption, as the scene's artwork carries it.
        public static Text Label(Transform parent, string text, string name = "label")
        {
            Text t = Obj(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        // A localised caption (UIShowText with the string table's index).
        public static UIShowText LocalLabel(Transform parent, int destIdx, string name = "label")
        {
            return Add<UIShowText>(name, parent, s => { s.destIdx = destIdx; s.text = s.gameObject.AddComponent<Text>(); });
        }

        // A button wired by the scene (a persistent onClick listener), with its caption.
        public static Button Button(Transform parent, string name, UnityEngine.Events.UnityAction onClick, object caption = null)
        {
            Button b = Obj(name, parent).AddComponent<Button>();
            // Unity's AddListener adds a runtime listener, which RemoveAllListeners clears; a
            // listener wired in a scene outlives that call, but this one does not.
            if (null != onClick) b.onClick.AddListener(onClick);
            CaptionOn(b.transform, caption);
            return b;
        }

        // A caption child: an int is a string table index (localised), a string a fixed text.
        public static void CaptionOn(Transform at, object caption)
        {
            if (caption is int idx) LocalLabel(at, idx);
            else if (null != caption) Label(at, caption.ToString());
        }

        // The scene's main camera, above the ground looking down (the stand-in maps screen x/y to world x/z).
        public static Camera MainCamera(Vector3 position, float size = 10f)
        {
            GameObject go = Obj("Main Camera", null, true, false);
            go.tag = "MainCamera";
            go.transform.position = position;
            Camera cam = go.AddComponent<Camera>();
            cam.orthographicSize = size;
            return cam;
        }

        public static Transform At(Transform t, float x, float y, float z, float rotY = 0f)
        {
            t.position = new Vector3(x, y, z);
            t.rotation = Quaternion.Euler(0f, rotY, 0f);
            return t;
        }
    }
}
