/*
 * Defines the message table, initialized with the Data/Message path, where each row maps an ID to
 * Japanese and English text and may redirect to another row holding the same sentence.
 */
using Fensalix.MasterData;
using HeavisideCreations.MasterData;
using System;
using UnityEngine;

namespace Fensalix.Message
{
    public class MessageData : MasterDataOrderedDictionary<MessageData.Data, IMessageData>
    {
        public const string c_DataPath = @"Data/Message";

        public static void Initialize()
        {
            InitializeImpl(c_DataPath);
        }

        [Serializable]
        public class Data : IMessageData
        {
            /// <summary>
            /// 順序
            /// </summary>
            [SerializeField] private int m_Index;
            /// <summary>
            /// 内部参照名
            /// </summary>
            [SerializeField] private string m_Id;
            /// <summary>
            /// 日本語表記
            /// </summary>
            [SerializeField] private string m_Jp = "";
            /// <summary>
            /// 英語表記
            /// </summary>
            [SerializeField] private string m_En = "";
            /// <summary>
            /// idが被らないように分けた同じ文章の参照idの場合、参照先のIDがここに入る
            /// </summary>
            [SerializeField] private string m_ReplaceId = "";

            /// <summary>
            /// The constructor sets only order and ID; both text fields and ReplaceId keep their
            /// empty-string defaults, so readers see "" rather than null until serialized data
            /// fills them.
            /// </summary>
            public Data(int index, string id)
            {
                m_Index = index;
                m_Id = id;
            }

            public int Index => m_Index;
            public string Id => m_Id;
            public string Japanese => m_Jp;
            public string English => m_En;
            /// <summary>
            /// An empty ReplaceId means no redirect; MessageManager.Get follows a non-empty one a
            /// single step.
            /// </summary>
            public string ReplaceId => m_ReplaceId;
        }
    }
}
