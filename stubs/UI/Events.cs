// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.EventSystems (UIBehaviour).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        protected readonly List<UnityAction> calls = new List<UnityAction>();

        public void RemoveAllListeners()
        {
            calls.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        // a tap on the button
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Empty here, unlike Unity's UIBehaviour, which declares virtual Awake, OnEnable, OnDisable
    /// and IsActive.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
