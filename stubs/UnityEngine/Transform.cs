// Stand-in for UnityEngine.Transform (Unity is not available here).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Transform m_Parent;
    internal readonly List<Transform> m_Children = new();

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 position
    {
        // Scale plays no part in this stub, unlike Unity, where the parent's scale also multiplies
        // localPosition.
        get => m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition;
        set => localPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position);
    }
    public Quaternion rotation
    {
        get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
        set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
    }

    public Transform parent => m_Parent;
    public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
    public int childCount => m_Children.Count;
    public Transform GetChild(int index) => m_Children[index];
    public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();

    public Transform Find(string path)
    {
        var t = this;
        foreach (var part in path.Split('/'))
            if ((t = t.m_Children.FirstOrDefault(c => c.name == part)) == null) return null;
        return t;
    }

    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        if (parent == m_Parent) return;
        var g = m_GameObject;
        bool was = g.activeInHierarchy;
        var (p, r) = (position, rotation);
        var scene = root.m_GameObject.m_Scene;
        Detach();
        if ((m_Parent = parent) != null) parent.m_Children.Add(this);
        else if (!g.m_IsAsset) (g.m_Scene = scene ?? Life.TargetScene).Roots.Add(g);
        if (worldPositionStays) (position, rotation) = (p, r);
        if (was != g.activeInHierarchy) Life.Propagate(g, !was);
    }

    internal void Detach()
    {
        if (m_Parent != null) m_Parent.m_Children.Remove(this);
        else m_GameObject.m_Scene?.Roots.Remove(m_GameObject);
        m_Parent = null;
        m_GameObject.m_Scene = null;
    }
}
