// Stand-in for UnityEngine.Resources and the asset types TextAsset, Sprite, Material, GUISkin (Unity is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine;

/// <summary>
/// Loads from the Resources folder next to the assemblies: "path.prefab.json" as a prefab (GameObject),
/// "path.json" as a TextAsset. Art and sound are missing: a Sprite or AudioClip is a blank placeholder named by its path.
/// </summary>
public static class Resources
{
    static readonly Dictionary<(string, Type), Object> s_Cache = new();
    static readonly HashSet<Type> s_Placeholders = new() { typeof(Sprite), typeof(AudioClip) };
    internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    public static Object Load(string path, Type systemTypeInstance)
    {
        var type = systemTypeInstance;
        if (typeof(Component).IsAssignableFrom(type)) return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
        if (s_Cache.TryGetValue((path, type), out var cached)) return cached;
        var file = Path.Combine(Root, path);
        Object asset = null;
        if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab.json")) asset = LoadPrefab(file + ".prefab.json", Path.GetFileName(path));
        else if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".json")) asset = new TextAsset(File.ReadAllText(file + ".json"));
        // A Sprite or AudioClip that has no file still loads as a blank placeholder, where Unity's
        // Resources.Load gives null for a missing asset.
        if (asset == null && s_Placeholders.Contains(type)) asset = (Object)Activator.CreateInstance(type, true);
        if (asset == null) return null;
        if (!(asset is GameObject)) asset.name = path;
        return s_Cache[(path, type)] = asset;
    }

    internal static void Reset() => s_Cache.Clear();

    static GameObject LoadPrefab(string file, string defaultName)
    {
        var pending = new List<(Component, JObject)>();
        GameObject Build(JObject node, Transform parent)
        {
            var g = new GameObject((string)node["name"] ?? (parent == null ? defaultName : "GameObject"), true) { m_ActiveSelf = (bool?)node["active"] ?? true };
            if (parent != null) g.transform.SetParent(parent, false);
            foreach (JObject c in node["components"] ?? new JArray())
            {
                var type = Serialization.FindType((string)c["type"]);
                pending.Add((type == typeof(Transform) ? g.transform : g.GetComponent(type) ?? g.AddComponent(type), c));
            }
            foreach (JObject child in node["children"] ?? new JArray()) Build(child, g.transform);
            return g;
        }
        var root = Build(JObject.Parse(File.ReadAllText(file)), null);
        Serialization.s_PrefabRoot = root;
        foreach (var (c, values) in pending) Serialization.Populate(c, values);
        Serialization.s_PrefabRoot = null;
        return root;
    }
}

public class TextAsset : Object
{
    public TextAsset(string text) => this.text = text;
    public string text { get; }
}

public class Sprite : Object { }
public class Material : Object { public Color color { get; set; } }
/// <summary>
/// Any style name gives a fresh default style here, while Unity's GUISkin looks the name up among
/// the skin's styles.
/// </summary>
public class GUISkin : ScriptableObject { public GUIStyle GetStyle(string styleName) => new GUIStyle(); }
