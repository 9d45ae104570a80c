// Stand-in for UnityEngine.SceneManagement: scenes are built in code by the builders the host registers (Unity is not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single, Additive }

internal sealed class SceneData
{
    internal readonly string Name;
    internal readonly List<GameObject> Roots = new();
    internal SceneData(string name) => Name = name;
}

public struct Scene
{
    readonly SceneData m_Data;
    internal Scene(SceneData data) => m_Data = data;
    public string name => m_Data.Name;
}

/// <summary>Loading from game code happens at the end of the current frame; the host loads at once.</summary>
public static class SceneManager
{
    static readonly Dictionary<string, Action> s_Builders = new();
    static readonly List<(string, LoadSceneMode)> s_Requests = new();

    public static Scene GetActiveScene() => new Scene(Life.s_Active);

    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        if (Engine.Busy) s_Requests.Add((sceneName, mode));
        else Load(sceneName, mode);
    }

    internal static void Register(string name, Action build) => s_Builders[name] = build;
    internal static IEnumerable<string> Names => s_Builders.Keys.OrderBy(n => n);
    internal static void Reset() => s_Requests.Clear();

    internal static void LoadRequested()
    {
        var requests = s_Requests.ToArray();
        s_Requests.Clear();
        foreach (var (name, mode) in requests) Load(name, mode);
    }

    /// <summary>Builds a scene; its objects get Awake/OnEnable after the builder returns.</summary>
    internal static bool Load(string name, LoadSceneMode mode)
    {
        if (!s_Builders.TryGetValue(name, out var build))
        {
            Engine.ReportError(new ArgumentException($"Scene '{name}' couldn't be loaded: no scene builder has that name (scenes: {string.Join(", ", Names)})."));
            return false;
        }
        var scene = new SceneData(name);
        if (mode == LoadSceneMode.Single)
        {
            foreach (var old in Life.s_Scenes.ToArray())
                foreach (var root in old.Roots.ToArray()) Life.DestroyNow(root);
            Life.s_Scenes.Clear();
            Life.s_Active = scene;
        }
        Life.s_Scenes.Add(scene);
        Life.s_Loading = scene;
        Life.Suspend();
        Life.Guard(build);
        Life.s_Loading = null;
        Life.Resume();
        return true;
    }
}
