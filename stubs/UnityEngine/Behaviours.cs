// Stands in for UnityEngine.Component, Behaviour, MonoBehaviour (message methods found by reflection, coroutines,
// Invoke by name, OnDestroy for one that woke), Coroutine and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>
        /// Every field is copied as is, references shallowly, unlike Unity's Instantiate, which
        /// copies only serialized fields and leaves the rest as a new instance has them.
        /// </summary>
        internal virtual Component CloneFor() { var c = (Component)MemberwiseClone(); c.gameObject = null; return c; }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set { if (isEnabled == value) return; isEnabled = value; EnabledChanged(); }
        }
        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        bool awoken, started;
        internal bool live; // OnEnable called, OnDisable not yet

        internal void Wake()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (!live && enabled && !destroyed && gameObject.activeInHierarchy) { live = true; Call("OnEnable"); }
        }
        internal void Sleep(bool deactivated)
        {
            if (deactivated) Host.coroutines.ForEach(c => { if (c.owner == this) c.done = true; });
            if (live) { live = false; Call("OnDisable"); }
        }
        internal override void EnabledChanged() { if (awoken && gameObject.activeInHierarchy) { if (enabled) Wake(); else Sleep(false); } }
        internal void Destroyed() { if (awoken) Call("OnDestroy"); }
        internal void RunStart() { if (live && !started) { started = true; Call("Start"); } }
        internal void RunUpdate() { if (live && started) Call("Update"); }
        internal override Component CloneFor()
        {
            var m = (MonoBehaviour)base.CloneFor();
            m.awoken = m.started = m.live = false;
            return m;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type type, string name)
        {
            var key = (type, name);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[key] = m;
        }
        // Calls a message method if the concrete type has one; like Unity, an exception is logged and play goes on.
        internal bool Call(string name)
        {
            MethodInfo m = Method(GetType(), name);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(this, null);
                // Any message returning an IEnumerator runs as a coroutine here, Update included,
                // which Unity refuses with an error.
                if (r is IEnumerator e) StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Console.Error.WriteLine(ex.InnerException); }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopAllCoroutines() { Host.coroutines.ForEach(c => { if (c.owner == this) c.done = true; }); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        /// <summary>
        /// Any repeat rate is taken, a negative one meaning a single call, whereas Unity's
        /// InvokeRepeating rejects a rate at or near zero.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return Host.invokes.Exists(i => i.owner == this && i.method == methodName); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        int frame;   // the frame it yielded in (WaitForEndOfFrame: the frame whose end it waits for)
        float until; // WaitForSeconds: the time it waits for

        internal void Step()
        {
            bool more = false;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
            if (!more) { done = true; return; }
            frame = Host.frameCount;
            if (routine.Current is WaitForSeconds w) until = Time.time + w.seconds;
            if (routine.Current is WaitForEndOfFrame && (!Host.inFrame || Host.endOfFrame)) frame++;
        }

        // Whether it resumes now: in a frame's update part (endOfFrame false) or at its end (true).
        internal bool Ready(bool endOfFrame)
        {
            object y = routine.Current;
            if (y is WaitForEndOfFrame) return endOfFrame && Host.frameCount >= frame;
            if (endOfFrame || Host.frameCount <= frame) return false;
            if (y is WaitForSeconds) return Time.time >= until;
            if (y is Coroutine c) return c.done;
            if (y is WWW www) www.Wait();
            return true;
        }
    }
}
