// Stand-in for UnityEngine.Time, Input, KeyCode, Application, Screen and Debug (Unity is not available here).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>Simulated time: each frame lasts 1/60 s, scaled by timeScale.</summary>
public static class Time
{
    internal const float c_Frame = 1f / 60f;
    public static float deltaTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    public static float time { get; private set; }
    public static int frameCount { get; private set; }
    public static float timeScale { get; set; } = 1f;
    /// <summary>
    /// Each frame lasts exactly 1/60 s of unscaled time in this stub, unlike Unity, where deltaTime
    /// is the measured real time of the frame. For example, after 60 frames at timeScale 0.5, time
    /// is 0.5.
    /// </summary>
    internal static void Advance() { frameCount++; unscaledDeltaTime = c_Frame; deltaTime = c_Frame * timeScale; time += deltaTime; }
    internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = 0; frameCount = 0; }
}

public static class Input
{
    static HashSet<KeyCode> s_Held = new(), s_Down = new();
    public static bool GetKey(KeyCode key) => s_Held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
    internal static void Advance(ICollection<KeyCode> requested)
    {
        var held = new HashSet<KeyCode>(requested);
        s_Down = new HashSet<KeyCode>(held.Except(s_Held));
        s_Held = held;
    }
    internal static void Reset() { s_Held = new(); s_Down = new(); }
}

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
    Comma = 44, Minus = 45, Period = 46, Slash = 47,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    Delete = 127,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
    F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    Mouse0 = 323, Mouse1, Mouse2,
    JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
    JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
    JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
    JoystickButton18, JoystickButton19,
}

public static class Application
{
    public static int targetFrameRate { get; set; }
    public static string persistentDataPath => Engine.PersistentDataPath;
    public static void Quit()
    {
        Engine.QuitRequested = true;
        Engine.Print("[app] quit");
    }
}

public struct Resolution
{
    public int width { get; set; }
    public int height { get; set; }
}

public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1 }

/// <summary>Nothing is drawn: a resolution set is not shown anywhere.</summary>
public static class Screen
{
    /// <summary>
    /// This stub always reports 1920×1080 and both SetResolution overloads do nothing, unlike
    /// Unity, which reports and changes the real display mode.
    /// </summary>
    public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
    public static void SetResolution(int width, int height, bool fullscreen) { }
    public static void SetResolution(int width, int height, FullScreenMode mode) { }
}

public static class Debug
{
    public static void LogWarning(object message) => Engine.Print($"[warning] {message}");
}
