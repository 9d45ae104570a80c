/*
 * One row of the input settings menu. It shows the binding for its key type in brackets, read from
 * the saved config for whichever device type the key-bind service reports.
 */
using Fensalix.Config;
using HeavisideCreations;
using HeavisideCreations.Input;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Option
{
    /// <summary>入力設定メニューの1行: キーの割り当ての表示</summary>
    internal sealed class OptionKeyMenuItem : MonoBehaviourEx
    {
        /// <summary>
        /// Key type index passed to both the keyboard and the gamepad binding lookups.
        /// </summary>
        [SerializeField]
        private int m_KeyType;
        [SerializeField]
        private Text m_Text;

        /// <summary>いま使っている機器に保存された割り当てを表示する</summary>
        public void DisplayKey()
        {
            var configData = ServiceLocator.Resolve<IConfigManager>().ConfigData;
            var keyBind = ServiceLocator.Resolve<IKeyBind>().InputType == DeviceInputType.Keyboard
                ? configData.GetKeyboardBindCode(m_KeyType) : configData.GetGamepadBindCode(m_KeyType);
            // A missing binding shows as "[-]".
            m_Text.text = $"[{keyBind?.ToString() ?? "-"}]";
        }

        /// <summary>キー入力待ちを表示する</summary>
        public void DisplayChanging()
        {
            m_Text.text = "[...]";
        }
    }
}
