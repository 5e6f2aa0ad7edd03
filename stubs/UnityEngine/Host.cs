// Stands in for Unity's player loop: the host advances a clock frame by frame (Host.Frame), and Time and Input
// follow it. Not a Unity type; the tests and the example drive the game through it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation { internal MonoBehaviour owner; internal string method; internal float due, rate; }

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static int frameCount;
        internal static bool inFrame, endOfFrame;

        public static event Action Updating;
        public static event Action Resetting;

        public static void Frame(float deltaTime)
        {
            frameCount++;
            inFrame = true;
            // The step is taken as given; Unity caps deltaTime at Time.maximumDeltaTime.
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour m in behaviours.ToArray()) m.RunStart();
            foreach (MonoBehaviour m in behaviours.ToArray()) m.RunUpdate();
            ResumeCoroutines(false);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.due > Time.time || !invokes.Contains(i)) continue;
                if (i.rate >= 0) i.due += Math.Max(i.rate, deltaTime); else invokes.Remove(i);
                if (i.owner.destroyed) invokes.Remove(i);
                else if (!i.owner.Call(i.method))
                {
                    Debug.Log("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                    invokes.Remove(i);
                }
            }
            Updating?.Invoke();
            endOfFrame = true;
            ResumeCoroutines(true);
            foreach (var d in destroys.ToArray())
                if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
            behaviours.RemoveAll(m => m.destroyed);
            inFrame = endOfFrame = false;
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += 1f / 30) Frame(1f / 30);
        }

        public static void Reset()
        {
            foreach (Transform root in Transform.roots) root.gameObject.DestroyTree();
            Transform.roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Resetting?.Invoke();
            Input.Clear();
        }

        static void ResumeCoroutines(bool atEnd)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !c.owner.destroyed && c.Ready(atEnd)) c.Step();
            // one waiting on a coroutine that ended in this pass goes on in this frame, as in Unity
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !c.owner.destroyed && c.routine.Current is Coroutine && c.Ready(atEnd)) c.Step();
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.SetActive(false);
                go.transform.parent?.children.Remove(go.transform);
                Transform.roots.Remove(go.transform);
                go.DestroyTree();
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m) { m.Sleep(true); m.Destroyed(); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        static bool mouseDown;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// Moves only when Press is called, while Unity follows the pointer every frame.
        /// </summary>
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 can be down here; Unity reports buttons 1 and 2 as well.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        // The host's part: mouse button 0 goes down at screenPosition, or the key, in the next frame.
        public static void Press(Vector3 screenPosition) { mouseDown = true; mousePosition = screenPosition; }
        public static void PressKey(KeyCode key) { keys.Add(key); }
        internal static void Clear() { mouseDown = false; keys.Clear(); }
    }

    /// <summary>
    /// Only four of Unity's key codes, each with Unity's numeric value.
    /// </summary>
    public enum KeyCode { Escape = 27, A = 97, D = 100, G = 103 }
}
