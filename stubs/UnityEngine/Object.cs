// Stand-in for UnityEngine.Object, ScriptableObject, Component, Behaviour and MonoBehaviour (Unity is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    static int s_NextId;
    internal readonly int m_Id = ++s_NextId;
    internal bool m_Destroyed;
    string m_Name = "";

    public virtual string name { get => m_Name; set => m_Name = value; }
    public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
    public override int GetHashCode() => m_Id;
    static bool IsNull(Object o) => o is null || o.m_Destroyed;
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static Object Instantiate(Object original) => Life.Clone(original, null, null, null);
    public static T Instantiate<T>(T original) where T : Object => Life.Clone(original, null, null, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => Life.Clone(original, parent, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Life.Clone(original, parent, position, rotation);
    public static void Destroy(Object obj) => Life.Destroy(obj);
    public static void DontDestroyOnLoad(Object target) => Life.DontDestroyOnLoad(target);
    public static T[] FindObjectsOfType<T>() where T : Object =>
        Life.ActiveObjects().SelectMany(g => g.m_Components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
}

public class ScriptableObject : Object
{
    /// <summary>
    /// This stub only constructs the object. Unity's CreateInstance also sends Awake and OnEnable
    /// to the new ScriptableObject.
    /// </summary>
    public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
}

public class Component : Object
{
    internal GameObject m_GameObject;
    internal int m_Flags; // 1 awoken, 2 enabled (OnEnable sent), 4 started, 8 destroy queued
    internal int m_Order;

    public GameObject gameObject => m_GameObject;
    public Transform transform => m_GameObject.transform;
    public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
    public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

    internal virtual bool EnabledSelf => true;
    internal virtual void OnMessage(int message) { }
}

public class Behaviour : Component
{
    bool m_EnabledSelf = true;
    public bool enabled
    {
        get => m_EnabledSelf;
        set { if (m_EnabledSelf != value) { m_EnabledSelf = value; if (value) Life.Activate(this); else Life.Deactivate(this); } }
    }
    public bool isActiveAndEnabled => m_EnabledSelf && (m_Flags & 2) != 0;
    internal override bool EnabledSelf => m_EnabledSelf;
}

public class MonoBehaviour : Behaviour
{
    static readonly Dictionary<Type, MethodInfo[]> s_Methods = new();

    internal override void OnMessage(int message)
    {
        var type = GetType();
        if (!s_Methods.TryGetValue(type, out var methods))
            s_Methods[type] = methods = Life.c_Messages.Select(n => Life.FindMethod(type, n, typeof(MonoBehaviour), 0)).ToArray();
        methods[message]?.Invoke(this, null);
    }
}
