// Stand-in for UnityEngine.GameObject and the engine's object lifecycle (Unity is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>
/// In this stub, members of a destroyed GameObject keep working, and activeInHierarchy simply turns
/// false. Unity instead throws MissingReferenceException when a destroyed object is accessed.
/// </summary>
public sealed class GameObject : Object
{
    internal readonly List<Component> m_Components = new();
    internal bool m_ActiveSelf = true, m_IsAsset;
    internal SceneData m_Scene;
    List<Action> m_OnDestroyed;

    public Transform transform { get; }
    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, false) { }
    internal GameObject(string name, bool asset)
    {
        this.name = name;
        m_IsAsset = asset;
        transform = new Transform { m_GameObject = this };
        m_Components.Add(transform);
        if (!asset) (m_Scene = Life.TargetScene).Roots.Add(this);
    }

    public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && (transform.m_Parent == null || transform.m_Parent.m_GameObject.activeInHierarchy);
    internal void OnDestroyed(Action action) { if (m_Destroyed) action(); else (m_OnDestroyed ??= new()).Add(action); }
    internal void RunOnDestroyed() { var actions = m_OnDestroyed; m_OnDestroyed = null; actions?.ForEach(Life.Guard); }

    public void SetActive(bool value)
    {
        if (m_ActiveSelf == value) return;
        bool was = activeInHierarchy;
        m_ActiveSelf = value;
        if (was != activeInHierarchy) Life.Propagate(this, !was);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        var c = (Component)Activator.CreateInstance(type, true);
        c.m_GameObject = this;
        c.m_Order = type.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
        m_Components.Add(c);
        Life.Activate(c);
        return c;
    }

    public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t) return t; return default; }
    public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        Life.Tree(this, includeInactive).SelectMany(g => g.m_Components).OfType<T>().ToArray();

    /// <summary>
    /// This stub sends the message to components of an inactive GameObject too. Unity sends no
    /// messages to inactive objects.
    /// </summary>
    public void SendMessage(string methodName)
    {
        bool found = false;
        foreach (var c in m_Components.OfType<MonoBehaviour>().ToArray())
        {
            var m = Life.FindMethod(c.GetType(), methodName, typeof(MonoBehaviour), 1);
            if (m == null) continue;
            found = true;
            Life.Guard(() => m.Invoke(c, new object[m.GetParameters().Length]));
        }
        if (!found) Engine.Print($"[error] SendMessage {methodName} has no receiver on {name}");
    }
}

/// <summary>The object lifecycle: Unity's message order, deferred activation, cloning and destruction.</summary>
internal static class Life
{
    internal static readonly string[] c_Messages = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
    internal static int s_Suspend;
    static readonly List<Component> s_Pending = new();
    internal static readonly List<Behaviour> s_Live = new();
    static readonly List<Object> s_DestroyQueue = new();
    internal static readonly List<SceneData> s_Scenes = new();
    internal static SceneData s_Active, s_Loading, s_Ddol;

    internal static SceneData TargetScene => s_Loading ?? s_Active;

    static Life() => Reset();

    internal static MethodInfo FindMethod(Type type, string name, Type stop, int maxParameters)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var t = type; t != null && t != stop; t = t.BaseType)
        {
            var m = t.GetMethods(flags).Where(x => x.Name == name && x.GetParameters().Length <= maxParameters)
                .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            if (m != null) return m;
        }
        return null;
    }

    internal static void Guard(Action action)
    {
        try { action(); }
        catch (Exception e) { Engine.ReportError(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
    }

    static void Send(Component c, int message) => Guard(() => c.OnMessage(message));

    internal static void Activate(Component c)
    {
        var g = c.m_GameObject;
        if (c.m_Destroyed || g.m_IsAsset) return;
        if (s_Suspend > 0) { s_Pending.Add(c); return; }
        if (!g.activeInHierarchy) return;
        if ((c.m_Flags & 1) == 0)
        {
            c.m_Flags |= 1;
            if (c is Behaviour b)
            {
                int i = s_Live.FindIndex(x => x.m_Order > b.m_Order);
                s_Live.Insert(i < 0 ? s_Live.Count : i, b);
            }
            Send(c, 0);
        }
        if (c.EnabledSelf && (c.m_Flags & 2) == 0 && g.activeInHierarchy && !c.m_Destroyed)
        {
            c.m_Flags |= 2;
            Send(c, 1);
        }
    }

    internal static void Deactivate(Component c)
    {
        if ((c.m_Flags & 2) == 0) return;
        c.m_Flags &= ~2;
        Send(c, 5);
    }

    internal static void Propagate(GameObject g, bool activate)
    {
        var changed = new List<GameObject>();
        void Walk(GameObject o) { changed.Add(o); foreach (var t in o.transform.m_Children) if (t.m_GameObject.m_ActiveSelf) Walk(t.m_GameObject); }
        Walk(g);
        foreach (var o in changed)
            foreach (var c in o.m_Components.ToArray())
                if (activate) Activate(c); else Deactivate(c);
    }

    internal static IEnumerable<GameObject> Tree(GameObject g, bool includeInactive)
    {
        if (!includeInactive && !g.activeInHierarchy) yield break;
        yield return g;
        foreach (var t in g.transform.m_Children.ToArray())
            foreach (var o in Tree(t.m_GameObject, includeInactive)) yield return o;
    }

    internal static IEnumerable<GameObject> Roots() =>
        s_Scenes.Append(s_Ddol).Where(s => s != null).SelectMany(s => s.Roots).OrderBy(g => g.m_Id).ToArray();
    internal static IEnumerable<GameObject> ActiveObjects() => Roots().SelectMany(r => Tree(r, false));

    internal static void Suspend() => s_Suspend++;
    /// <summary>Ends a suspension; the outermost one sends Awake/OnEnable to what was created meanwhile, by execution order.</summary>
    internal static void Resume()
    {
        if (--s_Suspend > 0) return;
        while (s_Pending.Count > 0)
        {
            var batch = s_Pending.OrderBy(c => c.m_Order).ToList();
            s_Pending.Clear();
            foreach (var c in batch) Activate(c);
        }
    }

    internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
    {
        var source = original as GameObject ?? (original as Component)?.m_GameObject;
        if (source == null) return (T)Serialization.CopyObject(original);
        var map = new Dictionary<Object, Object>();
        Suspend();
        try
        {
            var copy = CloneTree(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) Serialization.CopyFields(c, pair.Value, map);
            if (position is Vector3 p) copy.transform.position = p;
            if (rotation is Quaternion r) copy.transform.rotation = r;
        }
        finally { Resume(); }
        return (T)map[original];
    }

    static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(source.name) { m_ActiveSelf = source.m_ActiveSelf };
        if (parent != null) copy.transform.SetParent(parent, false);
        var (s, d) = (source.transform, copy.transform);
        (d.localPosition, d.localRotation) = (s.localPosition, s.localRotation);
        map[source] = copy;
        map[s] = d;
        foreach (var c in source.m_Components)
            if (!(c is Transform))
            {
                var n = copy.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                map[c] = n;
            }
        foreach (var child in s.m_Children.ToArray()) CloneTree(child.m_GameObject, d, map);
        return copy;
    }

    internal static void Destroy(Object obj)
    {
        if (obj == null) return;
        if (obj is GameObject g) { if (g.m_IsAsset) return; foreach (var o in Tree(g, true)) foreach (var c in o.m_Components) c.m_Flags |= 8; }
        else if (obj is Component c) c.m_Flags |= 8;
        else { obj.m_Destroyed = true; return; }
        if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
    }

    internal static void ProcessDestroyed()
    {
        while (s_DestroyQueue.Count > 0)
        {
            var batch = s_DestroyQueue.ToArray();
            s_DestroyQueue.Clear();
            foreach (var o in batch) DestroyNow(o);
        }
    }

    internal static void DestroyNow(Object obj)
    {
        if (obj.m_Destroyed) return;
        var objects = obj is GameObject g ? Tree(g, true).ToArray() : new[] { ((Component)obj).m_GameObject };
        var components = obj is Component single ? new[] { single } : objects.SelectMany(o => o.m_Components).ToArray();
        foreach (var c in components) Deactivate(c);
        foreach (var c in components)
        {
            if ((c.m_Flags & 1) != 0) Send(c, 6);
            c.m_Destroyed = true;
            c.m_GameObject.m_Components.Remove(c);
            if (c is Behaviour b) s_Live.Remove(b);
        }
        if (!(obj is GameObject root)) return;
        root.transform.Detach();
        foreach (var o in objects)
        {
            o.m_Destroyed = true;
            o.RunOnDestroyed();
        }
    }

    internal static void DontDestroyOnLoad(Object target)
    {
        // This stub moves the whole root of a child object into the DontDestroyOnLoad scene. Unity
        // handles only root GameObjects, or components on them, and for a child it only logs a
        // warning.
        var root = (target as GameObject ?? (target as Component)?.m_GameObject)?.transform.root.m_GameObject;
        if (root == null || root.m_IsAsset || root.m_Scene == s_Ddol) return;
        root.m_Scene.Roots.Remove(root);
        (root.m_Scene = s_Ddol).Roots.Add(root);
    }

    internal static void Reset()
    {
        s_Suspend = 0;
        s_Pending.Clear();
        foreach (var r in Roots()) DestroyNow(r);
        s_DestroyQueue.Clear();
        s_Live.Clear();
        s_Scenes.Clear();
        s_Loading = null;
        s_Ddol = new SceneData("DontDestroyOnLoad");
        s_Scenes.Add(s_Active = new SceneData(""));
    }
}
