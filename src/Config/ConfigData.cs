/*
 * Holds the player's settings as plain ints, exposed through read accessors, setters and two
 * callbacks that the input and sound systems can query. Visit hands every field by ref to a
 * save-data visitor, together with a default that matches the field's initializer, so the visitor
 * can read the field or overwrite it. Key bindings live in two dictionaries that map a key type to
 * a KeyCode value. The keyboard dictionary is seeded from the default table and the gamepad
 * dictionary starts empty. Looking up a key type with no bind returns null instead of a
 * KeyBindCode.
 */
using System.Collections.Generic;
using System.Linq;
using HeavisideCreations;
using HeavisideCreations.Input;
using HeavisideCreations.SaveData;
using HeavisideCreations.Sound;
using UnityEngine;

namespace Fensalix.Config
{
    /// <summary>コンフィグの値。A value missing from the file keeps its default.</summary>
    internal sealed class ConfigData : IConfigData, IConfigDataModifier, IVisitable
    {
        /// <summary>
        /// The top of the volume scale. The volume callback divides by this value, so a stored
        /// volume of 8 yields 0.8.
        /// </summary>
        public const int c_MaxVolume = 10;

        /// <summary>キーボードの初期設定。Index = key type; key type 6 has no key.</summary>
        private static readonly KeyCode[] s_DefaultKeyboardBinds =
        {
            KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Return, KeyCode.Escape,
            KeyCode.None, KeyCode.Space, KeyCode.P, KeyCode.Tab, KeyCode.LeftShift,
        };

        /// <summary>
        /// Each initial value here equals the default passed for the same field in Visit, so change
        /// the two together.
        /// </summary>
        private int m_BgmVolume = 8;
        private int m_SeVolume = 8;
        private int m_Quality;
        private int m_WindowWidth = 1920;
        private int m_WindowHeight = 1080;
        private int m_WindowMode = (int)WindowMode.Onwindow;
        private int m_Language = (int)LanguageCode.Unknown;

        /// <summary>Key = key type, Value = KeyCode</summary>
        private Dictionary<int, int> m_KeyboardBinds = Enumerable.Range(0, s_DefaultKeyboardBinds.Length)
            .Where(keyType => s_DefaultKeyboardBinds[keyType] != KeyCode.None)
            .ToDictionary(keyType => keyType, keyType => (int)s_DefaultKeyboardBinds[keyType]);
        /// <summary>
        /// Starts with no entries, so every gamepad lookup returns null until a bind is set or
        /// loaded.
        /// </summary>
        private Dictionary<int, int> m_GamepadBinds = new Dictionary<int, int>();

        /// <summary>
        /// Keyboard queries go to the keyboard dictionary, and every other input type goes to the
        /// gamepad dictionary.
        /// </summary>
        public GetKeyBindConfigCallback GetKeyBindConfigCallback => (inputType, keyType) =>
            inputType == DeviceInputType.Keyboard ? GetKeyboardBindCode(keyType) : GetGamepadBindCode(keyType);
        /// <summary>Index 0 = BGM, 1 = SE (0 - 1); other volumes are not configured and stay at 1.</summary>
        public GetVolumeConfigCallback GetVolumeConfigCallback => index =>
            index == 0 ? (float)m_BgmVolume / c_MaxVolume : index == 1 ? (float)m_SeVolume / c_MaxVolume : 1f;

        public int BgmVolume => m_BgmVolume;
        public int SeVolume => m_SeVolume;
        public int Quality => m_Quality;
        public int WindowWidth => m_WindowWidth;
        public int WindowHeight => m_WindowHeight;
        public WindowMode WindowMode => (WindowMode)m_WindowMode;
        public LanguageCode Language => (LanguageCode)m_Language;

        public KeyBindCode GetKeyboardBindCode(int keyType) => GetBindCode(m_KeyboardBinds, keyType);
        public KeyBindCode GetGamepadBindCode(int keyType) => GetBindCode(m_GamepadBinds, keyType);

        /// <summary>
        /// Values are stored exactly as given; no range check against c_MaxVolume or the window
        /// size is done here.
        /// </summary>
        public void SetBgmVolume(int volume) => m_BgmVolume = volume;
        public void SetSeVolume(int volume) => m_SeVolume = volume;
        public void SetQuality(int quality) => m_Quality = quality;
        public void SetWindowSize(int width, int height)
        {
            m_WindowWidth = width;
            m_WindowHeight = height;
        }

        public void SetWindowMode(WindowMode mode) => m_WindowMode = (int)mode;
        public void SetKeyboardBindCode(int keyType, KeyBindCode keyBind, bool isSwap) => SetBindCode(m_KeyboardBinds, keyType, keyBind, isSwap);
        public void SetGamepadBindCode(int keyType, KeyBindCode keyBind, bool isSwap) => SetBindCode(m_GamepadBinds, keyType, keyBind, isSwap);
        public void SetLanguage(LanguageCode language) => m_Language = (int)language;

        public void Visit(ISaveDataVisitor visitor)
        {
            // The fields are passed by ref, so after a read each one holds either the stored value
            // or the default given in the same call.
            visitor.VisitInt(ref m_BgmVolume, 1, 1849201727u, 8);
            visitor.VisitInt(ref m_SeVolume, 1, 2284910593u, 8);
            visitor.VisitInt(ref m_Quality, 1, 3901226254u, 0);
            visitor.VisitInt(ref m_WindowWidth, 1, 412870169u, 1920);
            visitor.VisitInt(ref m_WindowHeight, 1, 2970344611u, 1080);
            visitor.VisitInt(ref m_WindowMode, 1, 1178343870u, (int)WindowMode.Onwindow);
            visitor.VisitInt(ref m_Language, 1, 3516472308u, (int)LanguageCode.Unknown);
            // Each whole dictionary is passed by ref, so a loaded set can replace the seeded
            // keyboard binds entirely.
            visitor.VisitIntIntDictionary(ref m_KeyboardBinds, 1, 2609733418u, 704119955u);
            visitor.VisitIntIntDictionary(ref m_GamepadBinds, 1, 1330575286u, 3774026987u);
        }

        private static KeyBindCode GetBindCode(Dictionary<int, int> binds, int keyType)
        {
            // The stored int is cast back to KeyCode and wrapped; an absent key type yields null.
            return binds.TryGetValue(keyType, out var keyCode) ? new KeyBindCode((KeyCode)keyCode) : null;
        }

        /// <summary>With isSwap, the key type that held the code gets this key type's previous code (or none).</summary>
        private static void SetBindCode(Dictionary<int, int> binds, int keyType, KeyBindCode keyBind, bool isSwap)
        {
            // Finds another key type that already holds the same KeyCode. The (int?) cast makes
            // FirstOrDefault return null when no such key type exists, rather than 0, which is
            // itself a valid key type.
            var holder = binds.Where(pair => pair.Key != keyType && pair.Value == (int)keyBind.KeyCode).Select(pair => (int?)pair.Key).FirstOrDefault();
            // Example: key type 0 holds UpArrow and key type 1 holds DownArrow. Setting key type 0
            // to DownArrow with isSwap gives key type 1 the UpArrow. Without isSwap, both key
            // types end up bound to DownArrow.
            if (isSwap && holder.HasValue)
            {
                // If this key type had no previous bind, the other holder is unbound instead of
                // receiving a code.
                if (binds.TryGetValue(keyType, out var previous)) binds[holder.Value] = previous;
                else binds.Remove(holder.Value);
            }
            binds[keyType] = (int)keyBind.KeyCode;
        }
    }
}
