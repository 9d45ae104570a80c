/*
 * Hands key help view models straight to a serialized KeyHelpListView and forwards hiding to it;
 * it keeps no state of its own.
 */
using HeavisideCreations;
using HeavisideCreations.UI.KeyHelp;
using UnityEngine;

namespace Fensalix.UI.Instruction
{
    /// <summary>操作説明の表示 (UI/InstructionView): 一行ずつキーとその操作を出す</summary>
    internal sealed class InstructionView : MonoBehaviourEx, IInstructionView
    {
        [SerializeField] private KeyHelpListView m_KeyHelpListView;

        public void Show(params IKeyHelpViewModel[] helps) => m_KeyHelpListView.ShowKeyHelpList(helps);

        public void Hide() => m_KeyHelpListView.Hide();
    }
}
