// Stands in for UnityEngine.GameObject: components, activity (Awake/OnEnable/OnDisable down the hierarchy), Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Every GameObject made here gets a RectTransform; Unity gives a new GameObject a plain
        /// Transform.
        /// </summary>
        public GameObject(string name = "New Game Object") : this(name, new RectTransform()) { transform.Attach(null); }
        GameObject(string name, Transform t) { this.name = name; transform = t; Add(t); }

        void Add(Component c) { c.gameObject = this; components.Add(c); if (c is MonoBehaviour m) Host.behaviours.Add(m); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Add(c);
            if (c is MonoBehaviour m && activeInHierarchy) m.Wake();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) { T[] all = GetComponentsInChildren<T>(includeInactive); return all.Length > 0 ? all[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var list = new List<T>(); Collect(list, includeInactive); return list.ToArray(); }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (c is T t) list.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (activeInHierarchy != was) Activated(!was);
        }

        // This object's activeInHierarchy changed: wake or put to sleep its behaviours, then its active children's.
        internal void Activated(bool on)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed && activeInHierarchy == on) { if (on) m.Wake(); else m.Sleep(true); }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf && activeInHierarchy == on) child.gameObject.Activated(on);
        }

        public static GameObject Find(string name)
        {
            Transform t = null;
            if (name.Contains("/")) t = Transform.FindPath(Transform.roots, name.TrimStart('/'));
            else foreach (Transform root in Transform.roots.ToArray()) if ((t = root.FindActive(name)) != null) break;
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        internal GameObject CopyTree(Dictionary<object, object> map)
        {
            var copy = new GameObject(name, (Transform)transform.CloneFor());
            copy.activeSelf = activeSelf;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components)
                if (!(c is Transform)) { Component k = c.CloneFor(); copy.Add(k); map[c] = k; }
            foreach (Transform child in transform.children)
            {
                GameObject k = child.gameObject.CopyTree(map);
                k.transform.parentT = copy.transform;
                copy.transform.children.Add(k.transform);
            }
            return copy;
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children) child.gameObject.DestroyTree();
            foreach (Component c in components) { if (c is MonoBehaviour m) m.Destroyed(); c.destroyed = true; }
            destroyed = true;
        }
    }
}
