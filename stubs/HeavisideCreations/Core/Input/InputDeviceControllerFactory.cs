// Stand-in for the HeavisideCreations framework's input device controller (the framework is not available here).
using System.Linq;
using HeavisideCreations.Input;
using UnityEngine;

namespace HeavisideCreations.Core.Input;

public interface IInputDeviceController
{
    IKeyBind KeyBind { get; }
    IDeviceOutput DeviceOutput { get; }

    /// <summary>Reads the key binds again through the config callback.</summary>
    void ReflectKeyBindConfig();

    /// <summary>Reads the device for this frame.</summary>
    IDeviceInput Poll();
}

public static class InputDeviceControllerFactory
{
    /// <summary>
    /// Keyboard defaults: arrows, Return (decide), Escape (cancel), Space (north), P (pause), Tab (smartphone),
    /// LeftShift (R1). Gamepads have no default binds.
    /// </summary>
    internal static KeyBindCode GetDefaultKeyboardBindCode(int keyType)
    {
        var keyCode = keyType switch
        {
            0 => KeyCode.UpArrow, 1 => KeyCode.DownArrow, 2 => KeyCode.LeftArrow, 3 => KeyCode.RightArrow, 4 => KeyCode.Return,
            5 => KeyCode.Escape, 7 => KeyCode.Space, 8 => KeyCode.P, 9 => KeyCode.Tab, 10 => KeyCode.LeftShift, _ => KeyCode.None,
        };
        return keyCode == KeyCode.None ? null : new KeyBindCode(keyCode);
    }

    /// <summary>keyTypeCount: the number of key types (0 .. keyTypeCount - 1).</summary>
    public static IInputDeviceController CreateDeviceController(int keyTypeCount, GetKeyBindConfigCallback getKeyBindConfig) =>
        new KeyboardDeviceController(keyTypeCount, getKeyBindConfig);

    private sealed class KeyboardDeviceController : IInputDeviceController, IKeyBind, IDeviceOutput, IDeviceInput
    {
        private readonly GetKeyBindConfigCallback m_GetKeyBindConfig;
        private readonly KeyBindCode[] m_Keyboard, m_Gamepad;

        public KeyboardDeviceController(int keyTypeCount, GetKeyBindConfigCallback getKeyBindConfig)
        {
            m_GetKeyBindConfig = getKeyBindConfig;
            m_Keyboard = new KeyBindCode[keyTypeCount];
            m_Gamepad = new KeyBindCode[keyTypeCount];
            ReflectKeyBindConfig();
        }

        public IKeyBind KeyBind => this;
        public IDeviceOutput DeviceOutput => this;
        public DeviceInputType InputType { get; private set; }

        public void ReflectKeyBindConfig()
        {
            for (var i = 0; i < m_Keyboard.Length; i++)
            {
                m_Keyboard[i] = m_GetKeyBindConfig(DeviceInputType.Keyboard, i) ?? GetDefaultKeyboardBindCode(i);
                m_Gamepad[i] = m_GetKeyBindConfig(DeviceInputType.Gamepad, i);
            }
        }

        public KeyBindCode GetKeyBindCode(int keyType) => (InputType == DeviceInputType.Keyboard ? m_Keyboard : m_Gamepad)[keyType];

        public IDeviceInput Poll()
        {
            if (m_Keyboard.Any(IsDown)) InputType = DeviceInputType.Keyboard;
            else if (m_Gamepad.Any(IsDown)) InputType = DeviceInputType.Gamepad;
            return this;
        }

        private static bool IsDown(KeyBindCode code) => code != null && UnityEngine.Input.GetKey(code.KeyCode);

        private bool HasKey(int keyType, System.Func<KeyCode, bool> isKey) =>
            new[] { m_Keyboard[keyType], m_Gamepad[keyType] }.Any(code => code != null && isKey(code.KeyCode));

        public bool IsKeyPressing(int keyType) => HasKey(keyType, UnityEngine.Input.GetKey);
        public bool IsKeyTriggered(int keyType) => HasKey(keyType, UnityEngine.Input.GetKeyDown);
    }
}
