using System.Collections.Generic;
using UnityEngine;
using HeavisideCreations;
using HeavisideCreations.MasterData;

namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 選択肢のマスターデータです。
    /// </summary>
    public class ChoiceMasterData : MasterDataOrderedDictionary<ChoiceMasterData.Record, IChoiceMasterDataRecord>
    {
        /// <summary>
        /// JSONファイルへのパスです。
        /// </summary>
        public const string c_DataPath = "Data/Choice";

        /// <summary>
        /// マスターデータを初期化します。
        /// </summary>
        public static void Initialize()
        {
            // Loads the records from the resource path Data/Choice.
            InitializeImpl(c_DataPath);
        }

        /// <summary>
        /// 選択肢のマスターデータです。
        /// </summary>
        [System.Serializable]
        public class Record : IChoiceMaster, IChoiceMasterDataRecord
        {
            /// <summary>
            /// インデックスです。
            /// </summary>
            [SerializeField]
            int m_Index;

            /// <summary>
            /// 一意識別子です。
            /// </summary>
            [SerializeField]
            string m_Id;

            /// <summary>
            /// 候補のリストです。
            /// </summary>
            [SerializeField, SerializeReference]
            IChoiceCandidate[] m_CandidateList;

            /// <summary>
            /// オブジェクトを初期化します。
            /// </summary>
            /// <param name="index">インデックスです。</param>
            /// <param name="id">一意識別子です。</param>
            public Record(int index, string id)
            {
                // The candidate list is not set here. It stays null unless deserialization fills
                // it.
                m_Index = index;
                m_Id = id;
            }

            /// <summary>
            /// インデックスです。
            /// </summary>
            public int Index { get { return m_Index; } }

            /// <summary>
            /// 一意識別子です。
            /// </summary>
            public string Id { get { return m_Id; } }

            /// <summary>
            /// 候補のリストです。
            /// </summary>
            public IReadOnlyList<IChoiceCandidate> CandidateList { get { return m_CandidateList; } }

            /// <summary>
            /// IChoiceMaster に変換します。
            /// </summary>
            public IChoiceMaster GetMaster() { return this; }
        }
    }
}
