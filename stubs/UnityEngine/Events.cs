// Stand-in for UnityEngine.Events: UnityEvent with listeners added in code, and its generic forms as types.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray())
                a();
        }
    }

    /// <summary>
    /// Empty here, with no AddListener or Invoke, unlike Unity's generic UnityEvent.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
    }
}
