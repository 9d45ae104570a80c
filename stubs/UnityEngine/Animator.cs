// Stand-in for UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour: states play on blank clips for their length (Unity is not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// Plays the states its prefab lists: the first state is entered when the animator starts, a trigger
/// enters the state of the same name, a state's timed events are sent to the object's components, and a
/// state that reaches its length goes on to "next" or leaves the animator idle. Behaviours hear each
/// exit. Parameters are kept; no transition reads them.
/// </summary>
public class Animator : Behaviour
{
    [Serializable] public class State { public string name; public float length; public Event[] events; public string next; }
    [Serializable] public class Event { public float time; public string function; }

    [SerializeField] State[] states = Array.Empty<State>();
    State m_State;
    float m_Time;
    int m_NextEvent;
    bool m_Entered;
    readonly Dictionary<string, object> m_Parameters = new();
    readonly HashSet<string> m_Triggers = new();
    readonly List<StateMachineBehaviour> m_Behaviours = new();

    public float speed { get; set; } = 1f;
    public bool keepAnimatorControllerStateOnDisable { get; set; }

    internal override void OnMessage(int message)
    {
        if (message == 0) foreach (var s in states) s.events = (s.events ?? Array.Empty<Event>()).OrderBy(e => e.time).ToArray();
        else if (message == 1 && !m_Entered) { m_Entered = true; Enter(states.FirstOrDefault()); }
        else if (message == 3) Tick();
        else if (message == 5 && !keepAnimatorControllerStateOnDisable)
        {
            m_Entered = false; m_State = null;
            m_Parameters.Clear(); m_Triggers.Clear();
        }
    }

    State Find(string stateName) => states.FirstOrDefault(s => s.name == stateName);

    void Tick()
    {
        foreach (var t in m_Triggers.ToArray())
            if (Find(t) is State s) { m_Triggers.Remove(t); Enter(s); break; }
        var state = m_State;
        if (state == null) return;
        m_Time += Time.deltaTime * speed;
        var events = state.events;
        while (m_State == state && m_NextEvent < events.Length && events[m_NextEvent].time <= m_Time)
            gameObject.SendMessage(events[m_NextEvent++].function);
        if (m_State != state) return;
        if (m_Time >= state.length) Enter(state.next == null ? null : Find(state.next));
    }

    void Enter(State state)
    {
        if (m_State != null)
        {
            var exit = Info();
            m_State = null;
            foreach (var b in m_Behaviours.ToArray()) Life.Guard(() => b.OnStateExit(this, exit, 0));
        }
        if (state == null) return;
        m_State = state;
        m_Time = 0;
        m_NextEvent = 0;
    }

    AnimatorStateInfo Info() => new AnimatorStateInfo(m_State?.name);

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => Info();
    public void SetTrigger(string name) => m_Triggers.Add(name);
    public void SetInteger(string name, int value) => m_Parameters[name] = value;
    public void SetFloat(string name, float value) => m_Parameters[name] = value;
    public float GetFloat(string name) => m_Parameters.TryGetValue(name, out var v) ? (float)v : 0f;

    /// <summary>The controller carries every behaviour the code asks for: one is attached on first request.</summary>
    public T GetBehaviour<T>() where T : StateMachineBehaviour
    {
        var b = m_Behaviours.OfType<T>().FirstOrDefault();
        if (b == null) m_Behaviours.Add(b = ScriptableObject.CreateInstance<T>());
        return b;
    }
}

public struct AnimatorStateInfo
{
    readonly string m_Name;
    internal AnimatorStateInfo(string name) => m_Name = name;
    public bool IsName(string name) => m_Name != null && (name == m_Name || name == "Base Layer." + m_Name);
}

public abstract class StateMachineBehaviour : ScriptableObject
{
    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
}
