// Host API of the engine stand-in: the frame loop, keys, screen and log that play Unity's part here (not a Unity API).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    static readonly LoopContext s_Context = new();
    static readonly List<string> s_Log = new();
    static readonly List<Exception> s_Errors = new();
    static readonly HashSet<KeyCode> s_Keys = new();
    static readonly List<Wait> s_Waits = new();
    static readonly List<Action> s_Updated = new();
    static readonly List<GameObject> s_Clicks = new();

    public static Action<string> Output = Console.WriteLine;
    public static string PersistentDataPath { get; set; } =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Fensalix");
    public static bool SteamEnabled { get; set; }
    public static bool QuitRequested { get; internal set; }
    public static IReadOnlyList<string> Log => s_Log;
    public static IReadOnlyList<Exception> Errors => s_Errors;
    public static IEnumerable<string> SceneNames => SceneManager.Names;
    public static event Action Resetting;
    static int s_HostDepth;
    /// <summary>True while the host runs a frame or a load: scene loads asked for by the game wait for the end of it.</summary>
    internal static bool Busy => s_HostDepth > 0;

    public static void RegisterScene(string name, Action build) => SceneManager.Register(name, build);

    public static void Reset() => Host(() =>
    {
        Life.Reset();
        Life.Guard(() => Resetting?.Invoke());
        s_Context.Queue.Clear();
        s_Waits.Clear(); s_Updated.Clear(); s_Clicks.Clear(); s_Keys.Clear();
        s_Log.Clear(); s_Errors.Clear();
        QuitRequested = false;
        Time.Reset(); Input.Reset(); Random.Reset(); Resources.Reset(); SceneManager.Reset();
    });

    public static bool LoadScene(string name)
    {
        bool loaded = false;
        Host(() => { loaded = SceneManager.Load(name, LoadSceneMode.Single); EndOfFrame(); });
        return loaded;
    }

    public static void Frame() => Host(() =>
    {
        Time.Advance();
        Input.Advance(s_Keys);
        for (int pass = 0; pass < 10 && Each(2, 2); pass++) Drain();
        foreach (var g in s_Clicks.ToArray()) SendClick(g);
        s_Clicks.Clear();
        Drain();
        Each(3, 6); Drain();
        foreach (var a in s_Updated.ToArray()) Life.Guard(a);
        foreach (var w in s_Waits.ToArray())
            if (!w.Done && Ready(w)) { w.Done = true; Life.Guard(w.Run); }
        s_Waits.RemoveAll(w => w.Done);
        Drain();
        Each(4, 6); Drain();
        EndOfFrame();
    });

    public static void Run(float seconds) { for (int i = 0, n = Frames(seconds); i < n; i++) Frame(); }

    public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
    {
        for (int i = 0, n = Frames(maxSeconds); i < n; i++)
        {
            if (Check(condition)) return true;
            Frame();
        }
        return Check(condition);
    }

    public static void Press(KeyCode key) => Hold(key, Time.c_Frame);
    public static void Hold(KeyCode key, float seconds)
    {
        s_Keys.Add(key);
        try { for (int i = 0, n = Math.Max(1, Frames(seconds)); i < n; i++) Frame(); }
        finally { s_Keys.Remove(key); }
    }

    public static bool Click(string objectName)
    {
        // The target is the first active object with that name and a pointer handler; Unity's
        // EventSystem raycast is skipped, so a covered or off-screen object is still clicked.
        var target = Life.ActiveObjects().FirstOrDefault(g => g.name == objectName &&
            g.m_Components.Any(c => c is IPointerClickHandler || c is IPointerEnterHandler));
        if (target == null) return false;
        s_Clicks.Add(target);
        Frame();
        return true;
    }

    public static List<string> ScreenLines()
    {
        var lines = new List<string>();
        foreach (var g in Life.ActiveObjects())
            foreach (var c in g.m_Components)
            {
                var text = c is UI.Text t && t.enabled ? t.text : c is UI.InputField f && f.enabled ? f.text : null;
                if (text != null) lines.AddRange(text.Split('\n').Select(l => l.TrimEnd()).Where(l => l.Length > 0));
            }
        return lines;
    }
    public static string ScreenText() => string.Join("\n", ScreenLines());

    public static void Print(string line)
    {
        lock (s_Log) s_Log.Add(line);
        Output?.Invoke(line);
    }

    public static void ReportError(Exception e)
    {
        lock (s_Log) s_Errors.Add(e);
        var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
        Print($"[error] {e.GetType().Name}: {e.Message}{(at == null ? "" : " (" + at + ")")}");
    }

    public static void SetField(object target, string field, object value)
    {
        var f = Serialization.FindField(target.GetType(), field);
        f.SetValue(target, Serialization.Convert(value, f.FieldType));
    }

    /// <summary>Runs an action once it is ready, checked every frame after Update; disposing cancels it.</summary>
    internal static IDisposable When(Func<bool> ready, Action run)
    {
        var w = new Wait { Ready = ready, Run = run };
        s_Waits.Add(w);
        return w;
    }

    /// <summary>Calls an action once per frame after Update (Observable.EveryUpdate) until disposed.</summary>
    internal static IDisposable EveryUpdate(Action tick)
    {
        s_Updated.Add(tick);
        return System.Reactive.Disposables.Disposable.Create(() => s_Updated.Remove(tick));
    }

    /// <summary>
    /// Time runs at a fixed 60 frames per second, where Unity's frame time varies; the 1e-3 keeps
    /// float error from adding a frame, so 1 s gives 60 frames, not 61.
    /// </summary>
    static int Frames(float seconds) => (int)Math.Ceiling(seconds * 60f - 1e-3f);

    static bool Check(Func<bool> condition)
    {
        bool ok = false;
        Host(() => Life.Guard(() => ok = condition()));
        return ok;
    }

    static bool Ready(Wait w)
    {
        try { return w.Ready(); }
        catch (Exception e) { w.Done = true; ReportError(e); return false; }
    }

    /// <summary>Sends a message to the live behaviours whose flags (enabled 2, started 4, destroy queued 8) match; true if any got it.</summary>
    static bool Each(int message, int flags)
    {
        bool any = false;
        foreach (var b in Life.s_Live.ToArray())
            if ((b.m_Flags & 14) == flags)
            {
                any = true;
                if (message == 2) b.m_Flags |= 4;
                Life.Guard(() => b.OnMessage(message));
            }
        return any;
    }

    static void SendClick(GameObject g)
    {
        var data = new PointerEventData();
        foreach (var h in g.m_Components.OfType<IPointerEnterHandler>().ToArray()) Life.Guard(() => h.OnPointerEnter(data));
        foreach (var h in g.m_Components.OfType<IPointerClickHandler>().ToArray()) Life.Guard(() => h.OnPointerClick(data));
    }

    static void EndOfFrame()
    {
        Life.ProcessDestroyed();
        Drain();
        SceneManager.LoadRequested();
        Life.ProcessDestroyed();
        Drain();
    }

    /// <summary>Runs the continuations posted to the loop; those posted meanwhile run in later rounds (bounded).</summary>
    static void Drain()
    {
        for (int round = 0; round < 20 && !s_Context.Queue.IsEmpty; round++)
            for (int n = s_Context.Queue.Count; n > 0 && s_Context.Queue.TryDequeue(out var work); n--)
                Life.Guard(() => work.Item1(work.Item2));
    }

    static void Host(Action action)
    {
        var previous = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(s_Context);
        s_HostDepth++;
        try { action(); }
        finally { s_HostDepth--; SynchronizationContext.SetSynchronizationContext(previous); }
    }

    sealed class Wait : IDisposable
    {
        internal Func<bool> Ready;
        internal Action Run;
        internal bool Done;
        public void Dispose() => Done = true;
    }

    /// <summary>The loop's single-threaded context: every await resumes on the frame loop.</summary>
    sealed class LoopContext : SynchronizationContext
    {
        internal readonly ConcurrentQueue<(SendOrPostCallback, object)> Queue = new();
        public override void Post(SendOrPostCallback d, object state) => Queue.Enqueue((d, state));
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override SynchronizationContext CreateCopy() => this;
    }
}
