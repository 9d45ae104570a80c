// Test helper: starts the game through the engine host with the player's scene builders, the way the player runs it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Fensalix.UserData;
using Fensalix.UserData.Model;
using UnityEngine;
using static Fensalix.Recollection.Model.RecollectionProgressType;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Fensalix.Tests;

/// <summary>
/// A fresh game per test: engine reset, game statics back to their first values, an empty save folder,
/// the player's scenes registered. Every step fails the test on an exception the game threw.
/// </summary>
internal sealed class GameHarness : IDisposable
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

    /// <summary>Plays on until the screen shows the text, answering each conversation that waits for input with decide.</summary>
    public void Advance(string text, float maxSeconds = 120f)
    {
        for (float t = 0; !Screen.Contains(text); t += 0.25f)
        {
            if (t > maxSeconds) throw new TimeoutException($"'{text}' not shown within {maxSeconds}s. Screen:\n{Screen}");
            if (Screen.Contains("[LeftShift] ")) Press(KeyCode.Return, 0.25f);
            else Run(0.25f);
        }
    }

    /// <summary>Starts Main directly and decides the opening recollection in the select phone; its conversation then waits for input.</summary>
    public void StartConversation()
    {
        Start("Main");
        WaitFor("思い出す日を選ぶ");
        Press(KeyCode.Return);
        WaitFor("[LeftShift] ");
    }

    /// <summary>The focused menu row, or null.</summary>
    public string Focused => Engine.ScreenLines().FirstOrDefault(line => line.StartsWith("> "));

    /// <summary>The lines under a title line, e.g. the rows of an open phone screen.</summary>
    public string[] Rows(string title) => Engine.ScreenLines().SkipWhile(line => line != title).Skip(1).ToArray();

    /// <summary>User data as a play leaves it: these recollections completed, the last one the previous one, cleared.</summary>
    public UserData.UserData Cleared(params int[] completed)
    {
        MasterData.Initializer.Initialize();
        var data = new UserData.UserData(DateTime.Now);
        foreach (var id in completed) data.ModifiableRecollectionProgressCollection.SetProgress(id, Completed);
        data.ModifiablePresentDayPlayData.SetPreviousRecollection(completed[^1], true, false);
        return data;
    }

    /// <summary>Saves to the slot through the game's own manager.</summary>
    public void Save(int slot, IUserData data) => Manager().SaveUserData(slot, data);

    /// <summary>The slot's data as the game loads it.</summary>
    public IUserData Saved(int slot = 0) => Manager().LoadUserData(slot);

    static UserDataManager Manager()
    {
        var manager = new UserDataManager();
        manager.LoadMetaData();
        return manager;
    }

    /// <summary>Saves the data in slot 0, starts the title and continues it.</summary>
    public void Continue(IUserData data)
    {
        Save(0, data);
        Start("Title");
        WaitFor("> ");
        Press(KeyCode.Return);
    }

    public void ThrowOnErrors()
    {
        if (Engine.Errors.Count > 0) throw new AggregateException("The game threw:", Engine.Errors);
    }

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
