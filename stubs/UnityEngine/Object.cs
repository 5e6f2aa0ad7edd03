// Stands in for UnityEngine.Object: Unity's "a destroyed object equals null", Instantiate (a deep copy of a
// hierarchy with references and Inspector-wired listeners inside it pointed at the copy) and Destroy (done at the
// frame's end).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed, yNull = (object)y == null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return o != null; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj != null) Host.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject or a Component can be copied here, since any other Object fails
            // this cast, while Unity's Instantiate also copies assets such as a ScriptableObject.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.CopyTree(map);
            copy.name = source.name + "(Clone)";
            foreach (object o in new List<object>(map.Values))
                if (o is Component c && !(c is Transform)) Remap(c, c.GetType(), map);
            copy.transform.Attach(parent);
            if (!placed && parent == null) { placed = true; position = source.transform.position; rotation = source.transform.rotation; }
            if (placed) { copy.transform.position = position; copy.transform.rotation = rotation; }
            if (copy.activeInHierarchy) copy.Activated(true);
            return (Object)map[original];
        }

        // Fields pointing into the original hierarchy are pointed at the copy; arrays, Lists and the engine's own
        // serializable helpers (like UnityEvent) are copied, so the copy owns them as in Unity.
        static void Remap(object target, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsValueType) f.SetValue(target, Copy(f.GetValue(target), map));
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object Copy(object v, Dictionary<object, object> map)
        {
            object done;
            // a listener wired in the Inspector calls the copy's component
            if (v is Delegate d) return d.Target != null && map.TryGetValue(d.Target, out done) ? Delegate.CreateDelegate(d.GetType(), done, d.Method) : v;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out done)) return done;
            if (v is Object) return v;
            if (v is Array a)
            {
                Array c = (Array)a.Clone();
                map[v] = c;
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) c.SetValue(Copy(a.GetValue(i), map), i);
                return c;
            }
            Type vt = v.GetType();
            if (v is IList l && vt.IsGenericType)
            {
                IList c = (IList)Activator.CreateInstance(vt);
                map[v] = c;
                foreach (object e in l) c.Add(Copy(e, map));
                return c;
            }
            // A [Serializable] class declared in a namespace outside the engine's assembly stays
            // shared between original and copy here, while Unity gives a clone its own copy of
            // such a serialized field.
            if (!vt.IsDefined(typeof(SerializableAttribute), false) || vt.Assembly != typeof(Object).Assembly && vt.Namespace != null) return v;
            object k = memberwiseClone.Invoke(v, null);
            map[v] = k;
            Remap(k, vt, map);
            return k;
        }
    }
}
