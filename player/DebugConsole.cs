// Lays out the debug scenes' consoles: buttons wired to a starter's methods as the editor wires them, input fields, animators with named states.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player;

/// <summary>The on-screen console of a debug scene (scene data only).</summary>
public static class DebugConsole
{
    /// <summary>One button per method of the target, named and labelled by the method; a click calls it.</summary>
    public static void Buttons(Transform parent, object target, params string[] methods)
    {
        foreach (var method in methods) Button(parent, method, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method));
    }

    public static void Button(Transform parent, string name, UnityAction onClick)
    {
        var g = Wiring.Create(name, parent);
        Wiring.Add<Text>(g, ("m_Text", $"[{name}]"));
        Wiring.Add<Button>(g).onClick.AddListener(onClick);
    }

    /// <summary>An input field shown under its name.</summary>
    public static InputField Field(Transform parent, string name)
    {
        var g = Wiring.Create(name, parent);
        Wiring.Add<Text>(g, ("m_Text", name + ":"));
        return Wiring.Add<InputField>(g);
    }

    /// <summary>An animator whose states (one second each) are entered by the triggers of their names.</summary>
    public static Animator Animator(GameObject g, params string[] states) =>
        Wiring.Add<Animator>(g, ("states", states.Select(s => new Animator.State { name = s, length = 1f }).ToArray()));
}

/// <summary>A debug scene holding only its starter (named like the scene), whose fields nothing reads.</summary>
public abstract class StarterScene<T> : ISceneBuilder where T : Component
{
    public string Name => typeof(T).Name;
    public void Build() => Wiring.Add<T>(Wiring.Create(Name));
}
