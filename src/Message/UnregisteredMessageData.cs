/*
 * Defines the table initialized with the Data/UnregisteredMessage path, holding Japanese-only text
 * that MessageManager.Get uses when an ID is absent from the main message table.
 */
using Fensalix.MasterData;
using HeavisideCreations.MasterData;
using System;
using UnityEngine;

namespace Fensalix.Message
{
    public class UnregisteredMessageData : MasterDataOrderedDictionary<UnregisteredMessageData.Data, IUnregisteredMessageData>
    {
        public const string c_DataPath = @"Data/UnregisteredMessage";

        public static void Initialize()
        {
            InitializeImpl(c_DataPath);
        }

        [Serializable]
        public class Data : IUnregisteredMessageData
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
            /// Only order and ID are set here; the Japanese text keeps its empty-string default
            /// unless serialized data supplies it.
            /// </summary>
            public Data(int index, string id)
            {
                m_Index = index;
                m_Id = id;
            }

            public int Index => m_Index;
            public string Id => m_Id;
            /// <summary>
            /// No English accessor exists, so callers get this text whatever language is selected.
            /// </summary>
            public string Japanese => m_Jp;
        }
    }
}
