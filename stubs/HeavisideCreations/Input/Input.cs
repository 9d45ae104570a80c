// Stand-in for the HeavisideCreations framework's input contracts and inputtables (the framework is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HeavisideCreations.Input;

public enum DeviceInputType { Keyboard, Gamepad }

/// <summary>
/// The state of the logical keys in this frame. Key types: 0 up, 1 down, 2 left, 3 right, 4 decide, 5 cancel,
/// 7 north, 8 pause, 9 smartphone, 10 R1.
/// </summary>
public interface IDeviceInput
{
    bool IsKeyPressing(int keyType);
    bool IsKeyTriggered(int keyType);
}

public interface IKeyBind
{
    /// <summary>The device last used.</summary>
    DeviceInputType InputType { get; }

    /// <summary>The key bound to the key type on the device last used, or null.</summary>
    KeyBindCode GetKeyBindCode(int keyType);
}

/// <summary>Output to the device (vibration); the keyboard has none.</summary>
public interface IDeviceOutput { }

/// <summary>A physical key bound to a key type.</summary>
[Serializable]
public sealed class KeyBindCode
{
    [SerializeField] private KeyCode m_KeyCode;

    public KeyBindCode(KeyCode keyCode) { m_KeyCode = keyCode; }

    public KeyCode KeyCode => m_KeyCode;

    /// <summary>The key's name as shown to the player, e.g. "Up" for UpArrow.</summary>
    public override string ToString() => m_KeyCode.ToString().Replace("Arrow", "");
}

/// <summary>The key bound to a key type on a device, or null to use the default.</summary>
public delegate KeyBindCode GetKeyBindConfigCallback(DeviceInputType inputType, int keyType);

/// <summary>An input receiver; enabled ones get the device input each frame, highest priority first, until one returns true.</summary>
public interface IControllableInputtable : IDisposable
{
    bool IsInputEnabled { get; set; }
}

public static class InputtableFactory
{
    /// <summary>In dispatch order: priority, then subPriority, then the newest first.</summary>
    private static readonly List<Inputtable> s_Inputtables = new();

    static InputtableFactory() { UnityEngine.Engine.Resetting += s_Inputtables.Clear; }

    /// <summary>
    /// process(input, deltaSeconds, unscaledDeltaSeconds) returns true when it handled the input. Ordered by
    /// priority, then subPriority, then the newest first. Starts disabled.
    /// </summary>
    public static IControllableInputtable CreateInputtable(int priority, int subPriority, Func<IDeviceInput, double, double, bool> process)
    {
        var inputtable = new Inputtable { Priority = priority, SubPriority = subPriority, Process = process };
        var index = s_Inputtables.FindIndex(x => x.Priority < priority || x.Priority == priority && x.SubPriority <= subPriority);
        s_Inputtables.Insert(index < 0 ? s_Inputtables.Count : index, inputtable);
        return inputtable;
    }

    /// <summary>Offers the input to the enabled inputtables that exist now, in order, until one handles it.</summary>
    internal static void Dispatch(IDeviceInput input, double deltaSeconds, double unscaledDeltaSeconds)
    {
        foreach (var inputtable in s_Inputtables.ToArray())
        {
            if (inputtable.IsInputEnabled && s_Inputtables.Contains(inputtable) && inputtable.Process(input, deltaSeconds, unscaledDeltaSeconds)) return;
        }
    }

    private sealed class Inputtable : IControllableInputtable
    {
        public int Priority, SubPriority;
        public Func<IDeviceInput, double, double, bool> Process;

        public bool IsInputEnabled { get; set; }

        public void Dispose() => s_Inputtables.Remove(this);
    }
}
