/*
 * Menu view for a single value picker. The menu has one empty node per entry in m_Values, the
 * focus index picks which string to show, and the enabled flag adds arrow brackets around it.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.UI.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Option
{
    /// <summary>設定値を変えるメニューのビュー: フォーカス位置の値を1行で表示する (操作中は "&lt; 値 &gt;")</summary>
    internal sealed class OptionValueView : MonoBehaviourEx, IMenuView
    {
        [SerializeField]
        private Text m_Text;
        /// <summary>値ごとの表示。番号が値</summary>
        [SerializeField]
        private string[] m_Values;

        /// <summary>
        /// -1 means nothing is focused, which Refresh shows as empty text.
        /// </summary>
        private int m_FocusIndex = -1;
        private bool m_isEnabled;

        /// <summary>
        /// Builds a fresh array of null nodes on each read, sized to m_Values.
        /// </summary>
        public IReadOnlyList<IMenuItemNode> Nodes => new IMenuItemNode[m_Values.Length];

        public void ChangeFocus(int index)
        {
            m_FocusIndex = index;
            Refresh();
        }

        public void SetEnabled(bool isEnabled)
        {
            m_isEnabled = isEnabled;
            Refresh();
        }

        public UniTask Enter(bool isInitialEnabled, CancellationToken cancellationToken)
        {
            SetEnabled(isInitialEnabled);
            return UniTask.CompletedTask;
        }

        public UniTask Exit(CancellationToken cancellationToken)
        {
            ChangeFocus(-1);
            return UniTask.CompletedTask;
        }

        private void Refresh()
        {
            // For example, with m_Values {"Off","On"} and focus 1, enabled shows "< On >" and
            // disabled shows "On".
            m_Text.text = m_FocusIndex < 0 ? "" : m_isEnabled ? $"< {m_Values[m_FocusIndex]} >" : m_Values[m_FocusIndex];
        }
    }
}
