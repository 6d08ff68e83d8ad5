// Stand-in for Unity's UnityEngine.GameObject (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true, m_isAsset, m_dontDestroy;
        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is kept here; Unity throws when the tag is not defined in the project's tag
        /// list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any value is kept here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_isAsset = Engine.s_buildingAsset > 0;
            // Every object gets a RectTransform (a Transform with the UI members), so UI and 3D objects need no distinction here.
            transform = (Transform)Attach(new RectTransform());
            if (!m_isAsset) Engine.s_objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public bool activeSelf => m_activeSelf;
        internal bool activeChain => m_activeSelf && !m_destroyed && (transform.m_parent == null || transform.m_parent.gameObject.activeChain);
        public bool activeInHierarchy => !m_isAsset && activeChain;
        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            if (Engine.s_defer == 0) Engine.RefreshTree(this);
        }

        Component Attach(Component c) { c.gameObject = this; m_components.Add(c); return c; }
        internal Component AttachNew(Type t) => Attach((Component)Activator.CreateInstance(t, true));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform)) return transform;
            Component c = AttachNew(type);
            if (Engine.s_defer == 0 && !m_isAsset) c.Refresh(activeInHierarchy);
            return c;
        }

        public Component GetComponent(Type type) { foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c; return null; }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T GetComponentInChildren<T>() { var l = new List<T>(); Collect(this, l, true); return l.Count > 0 ? l[0] : default; }
        public T[] GetComponentsInChildren<T>() { var l = new List<T>(); Collect(this, l); return l.ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_parent)
                if (t.gameObject.activeChain) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        // Active objects only, this one first, depth first.
        static bool Collect<T>(GameObject go, List<T> list, bool first = false)
        {
            if (!go.activeChain) return false;
            foreach (Component c in go.m_components)
                if (c is T t && !c.m_destroyed) { list.Add(t); if (first) return true; }
            foreach (Transform ch in go.transform.m_children) if (Collect(ch.gameObject, list, first) && first) return true;
            return false;
        }
    }
}
