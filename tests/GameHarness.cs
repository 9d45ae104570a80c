// Test helper: starts the game through the engine host with the player's scene builders, the way the player runs it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Fensalix.Tests;

/// <summary>
/// A fresh game per test: engine reset, game statics back to their first values, an empty save folder,
/// the player's scenes registered. Every step fails the test on an exception the game threw.
/// </summary>
public sealed class GameHarness : IDisposable
{
    public string DataPath { get; }
    public string Screen => Engine.ScreenText();
    public IReadOnlyList<string> Log => Engine.Log;

    public GameHarness(string scene = null, bool steam = false)
    {
        Engine.Output = null;
        Engine.Reset();
        ResetGameStatics();
        Engine.SteamEnabled = steam;
        Engine.PersistentDataPath = DataPath = Path.Combine(Path.GetTempPath(), "fensalix-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Player.SceneBuilders.RegisterAll();
        if (scene != null) Start(scene);
    }

    public void Start(string scene, float seconds = 1f)
    {
        if (!Engine.LoadScene(scene)) throw new InvalidOperationException($"No scene '{scene}' (scenes: {string.Join(", ", Engine.SceneNames)}).");
        Run(seconds);
    }

    public void Press(KeyCode key, float seconds = 0.5f) { Engine.Press(key); Run(seconds); }
    public void Press(params KeyCode[] keys) { foreach (var k in keys) Press(k); }
    public void Hold(KeyCode key, float seconds) { Engine.Hold(key, seconds); ThrowOnErrors(); }
    public void Click(string name, float seconds = 0.5f)
    {
        if (!Engine.Click(name)) throw new InvalidOperationException($"No active button '{name}'. Screen:\n{Screen}");
        Run(seconds);
    }
    public void Run(float seconds) { Engine.Run(seconds); ThrowOnErrors(); }

    /// <summary>Runs until the screen shows the text; fails with the screen when it never does.</summary>
    public void WaitFor(string text, float maxSeconds = 30f)
    {
        bool shown = Engine.RunUntil(() => Screen.Contains(text), maxSeconds);
        ThrowOnErrors();
        if (!shown) throw new TimeoutException($"'{text}' not shown within {maxSeconds}s. Screen:\n{Screen}");
    }

    public void ThrowOnErrors()
    {
        if (Engine.Errors.Count > 0) throw new AggregateException("The game threw:", Engine.Errors);
    }

    public string ReadSave(string relativePath) => File.ReadAllText(Path.Combine(DataPath, relativePath));

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }

    /// <summary>
    /// Puts the game's statics back as a fresh process has them (e.g. ResidentDataManager.s_isInitialized):
    /// the mutable statics of every game type without static initializers go back to their defaults.
    /// </summary>
    public static void ResetGameStatics()
    {
        foreach (var type in Assembly.Load("Fensalix").GetTypes().Where(t => t.TypeInitializer == null && !t.ContainsGenericParameters))
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
    }
}
