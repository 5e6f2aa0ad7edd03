// Stands in for UnityEngine.Transform and RectTransform: the hierarchy (children in sibling order, scene roots),
// local and world position, rotation and scale composed through the parents, Find by relative or absolute path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal List<Transform> children = new List<Transform>();
        internal Transform parentT;
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localSc = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localSc; } set { localSc = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT == null ? localSc : Vector3.Scale(parentT.lossyScale, localSc); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
        }

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentT) return;
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            bool was = gameObject.activeInHierarchy;
            Siblings().Remove(this);
            Attach(parent);
            if (worldPositionStays) { position = p; rotation = r; localScale = parent == null ? s : Divide(s, parent.lossyScale); }
            if (gameObject.activeInHierarchy != was) gameObject.Activated(!was);
        }
        internal void Attach(Transform parent) { parentT = parent; Siblings().Add(this); }
        List<Transform> Siblings() { return parentT == null ? roots : parentT.children; }

        void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings();
            s.Remove(this);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // "a/b" below this transform, or "/Root/a" from the scene's roots; inactive objects included.
        public Transform Find(string name) { return name.StartsWith("/") ? FindPath(roots, name.Substring(1)) : FindPath(children, name); }
        [Obsolete("FindChild has been deprecated. Use Transform.Find instead.")]
        public Transform FindChild(string name) { return Find(name); }

        internal static Transform FindPath(List<Transform> level, string path)
        {
            Transform found = null;
            foreach (string part in path.Split('/'))
            {
                found = level.Find(t => t.gameObject.name == part);
                if (found == null) return null;
                level = found.children;
            }
            return found;
        }
        internal Transform FindActive(string name)
        {
            if (!gameObject.activeSelf) return null;
            if (gameObject.name == name) return this;
            foreach (Transform child in children.ToArray()) { Transform t = child.FindActive(name); if (t != null) return t; }
            return null;
        }

        internal override Component CloneFor()
        {
            var t = (Transform)base.CloneFor();
            t.children = new List<Transform>();
            t.parentT = null;
            return t;
        }
    }

    // Every GameObject's transform is one; anchoredPosition is the local position's x and y.
    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Only stored: nothing here reads it, whereas in Unity sizeDelta changes the rect's size.
        /// </summary>
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
