// Stand-in for UnityEngine.Events: UnityEvent and UnityAction (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);

[Serializable]
public abstract class UnityEventBase
{
    /// <summary>
    /// Only listeners added in code are stored here; Unity's UnityEvent also invokes persistent
    /// listeners set in the Inspector.
    /// </summary>
    [NonSerialized] internal List<Delegate> m_Listeners = new();
}

[Serializable]
public class UnityEvent : UnityEventBase
{
    public void AddListener(UnityAction call) => m_Listeners.Add(call);
    public void Invoke() { foreach (UnityAction call in m_Listeners.ToArray()) call(); }
}

[Serializable]
public class UnityEvent<T0> : UnityEventBase
{
    public void AddListener(UnityAction<T0> call) => m_Listeners.Add(call);
    public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in m_Listeners.ToArray()) call(arg0); }
}
