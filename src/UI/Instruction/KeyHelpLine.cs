/*
 * Builds one key help view model from serialized key types and a message id each time the
 * component is enabled, and shows it on a serialized list view.
 */
using HeavisideCreations;
using HeavisideCreations.UI.KeyHelp;
using UnityEngine;

namespace Fensalix.UI.Instruction
{
    /// <summary>有効になるたびに一つの操作説明 (m_KeyTypes のキーと m_MessageId の文言) を表示する</summary>
    internal sealed class KeyHelpLine : MonoBehaviourEx
    {
        [SerializeField] private int[] m_KeyTypes;
        [SerializeField] private string m_MessageId;
        [SerializeField] private KeyHelpListView m_KeyHelpListView;

        private void OnEnable()
        {
            // A new view model is built on each enable, so changes to the serialized values take
            // effect the next time.
            m_KeyHelpListView.ShowKeyHelpList(new[] { KeyHelpViewModelFactory.Create(m_MessageId, m_KeyTypes) });
        }
    }
}
