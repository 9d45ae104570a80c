// Scene builders: each scene is an ISceneBuilder under player/Scenes, found by reflection and registered with the engine.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player;

/// <summary>Builds one scene: creates its objects and components and wires their serialized fields (no behaviour).</summary>
public interface ISceneBuilder
{
    string Name { get; }
    void Build();
}

public static class SceneBuilders
{
    public static void RegisterAll()
    {
        foreach (var type in Assembly.GetExecutingAssembly().GetTypes().Where(t => typeof(ISceneBuilder).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface))
        {
            var builder = (ISceneBuilder)Activator.CreateInstance(type, true);
            Engine.RegisterScene(builder.Name, builder.Build);
        }
    }
}

/// <summary>What scene builders use to lay out a scene, the way the editor would.</summary>
public static class Wiring
{
    public static GameObject Create(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    public static T Add<T>(GameObject target, params (string Field, object Value)[] fields) where T : Component =>
        Set(target.AddComponent<T>(), fields);

    /// <summary>
    /// Sets serialized fields by name: a GameObject or component given for a component- or interface-typed
    /// field becomes that object's component of the field's type; arrays and lists convert per element;
    /// a string for an asset field loads that address.
    /// </summary>
    public static T Set<T>(T target, params (string Field, object Value)[] fields)
    {
        foreach (var (field, value) in fields) Engine.SetField(target, field, value);
        return target;
    }

    /// <summary>Places an instance of a project prefab (src/Resources/address.prefab.json), named like the prefab.</summary>
    public static GameObject Prefab(string address, Transform parent = null)
    {
        var prefab = Resources.Load<GameObject>(address);
        var g = UnityEngine.Object.Instantiate(prefab, parent);
        g.name = prefab.name;
        return g;
    }
}
