using UnityEngine;

namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 選択肢の候補です。
    /// </summary>
    [System.Serializable]
    public class ChoiceCandidate : IChoiceCandidate
    {
        /// <summary>
        /// 表示する文字列です。
        /// </summary>
        [SerializeField]
        string m_Text;
        /// <summary>
        /// 真偽値フラグのインデックスです。
        /// </summary>
        [SerializeField]
        int m_FlagIndex;
        /// <summary>
        /// 選ばれたときに再生するボイスのIDです。
        /// </summary>
        [SerializeField]
        string m_VoiceId;
        /// <summary>
        /// 好感度を持つ対象のindexです。
        /// </summary>
        [SerializeField]
        int m_FriendshipPersonIndex;
        /// <summary>
        /// 選択されたときに起こす好感度変動値です。
        /// </summary>
        [SerializeField]
        int m_FriendshipValue;
        /// <summary>
        /// 表示する文字列です。
        /// </summary>
        public string Text { get { return m_Text; } }
        /// <summary>
        /// 真偽値フラグのインデックスです。
        /// </summary>
        public int FlagIndex { get { return m_FlagIndex; } }
    }
}
