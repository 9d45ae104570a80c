/*
 * Talk command pointing at a message by mid, which MessageManager.Get resolves to text, plus a
 * voice ID.
 */
using System;
using UnityEngine;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class MessageCommand : TalkCommandBase, IMessageCommand
    {
        [SerializeField] private string m_MessageId;
        [SerializeField] private string m_VoiceId;

        /// <summary>
        /// mid形式のメッセージID
        /// </summary>
        public string MessageId => m_MessageId;

        public string VoiceId => m_VoiceId;
    }
}
