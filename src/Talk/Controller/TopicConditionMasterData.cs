/*
 * Loads topic condition master data for the Data/TopicCondition path into an ordered dictionary of
 * records and exposes them as topic condition masters. Each Record reads its private serialized
 * fields and also implements ITopicConditionMaster, so GetMaster returns the record itself. Id and
 * TopicId both read the same m_Id field. TopicConditionMasterDataUtil resolves the ordered
 * dictionary registered for the record interface and maps each record to its master view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using HeavisideCreations;
using HeavisideCreations.MasterData;

namespace Fensalix.Talk.Controller
{
    /// <summary>
    /// トーク可能条件のマスターデータです。
    /// </summary>
    public class TopicConditionMasterData : MasterDataOrderedDictionary<TopicConditionMasterData.Record, ITopicConditionMasterDataRecord>
    {
        /// <summary>
        /// JSONファイルへのパスです。
        /// </summary>
        public const string c_DataPath = "Data/TopicCondition";

        /// <summary>
        /// マスターデータを初期化します。
        /// </summary>
        public static void Initialize()
        {
            // Passes this path to the base class's InitializeImpl.
            InitializeImpl(c_DataPath);
        }

        /// <summary>
        /// トーク可能条件のマスターデータ1レコードです。
        /// </summary>
        [System.Serializable]
        public class Record : ITopicConditionMasterDataRecord, ITopicConditionMaster
        {
            /// <summary>
            /// データのインデックスです。
            /// </summary>
            [SerializeField]
            int m_Index;
            /// <summary>
            /// ID。
            /// </summary>
            [SerializeField]
            string m_Id;
            /// <summary>
            /// トピック名。
            /// </summary>
            [SerializeField]
            string m_TopicName;
            /// <summary>
            /// シチュエーションのインデックス。
            /// </summary>
            [SerializeField]
            int m_Situation;
            /// <summary>
            /// このトークを受ける対象のオブジェクトを識別する数。
            /// </summary>
            [SerializeField]
            int m_OpponentIndex;
            /// <summary>
            /// 割り込みが可能かどうか。
            /// </summary>
            [SerializeField]
            bool m_isInterruptable;
            /// <summary>
            /// 優先度。
            /// </summary>
            [SerializeField]
            int m_Priority;
            /// <summary>
            /// 繰り返しが可能かどうか。
            /// </summary>
            [SerializeField]
            bool m_isRepeat;
            /// <summary>
            /// 回想シーンID。
            /// </summary>
            [SerializeField]
            int m_RecollectionId;
            /// <summary>
            /// 条件式の要素のリスト。
            /// </summary>
            [SerializeField]
            TopicConditionElement[] m_ElementList;

            /// <summary>
            /// トーク可能条件のマスターデータ1レコードです。
            /// </summary>
            /// <param name="index">データのインデックスです。</param>
            /// <param name="id">識別子です。</param>
            /// <param name="topicName">トピック名です。</param>
            public Record(int index, string id, string topicName)
            {
                // The constructor sets only index, id and topic name; all other fields keep their
                // defaults, so a record built this way has a null ElementList.
                m_Index = index;
                m_Id = id;
                m_TopicName = topicName;
            }

            /// <summary>
            /// データのインデックスです。
            /// </summary>
            public int Index { get { return m_Index; } }
            /// <summary>
            /// ID。
            /// </summary>
            public string Id { get { return m_Id; } }
            /// <summary>
            /// トピックID。
            /// </summary>
            public string TopicId { get { return m_Id; } }
            /// <summary>
            /// トピック名。
            /// </summary>
            public string TopicName { get { return m_TopicName; } }
            /// <summary>
            /// シチュエーションのインデックス。
            /// </summary>
            public int SituationIndex { get { return m_Situation; } }
            /// <summary>
            /// このトークを受ける対象のオブジェクトを識別する数。
            /// </summary>
            public int OpponentIndex { get { return m_OpponentIndex; } }
            /// <summary>
            /// 割り込みが可能かどうか。
            /// </summary>
            public bool IsInterruptable { get { return m_isInterruptable; } }
            /// <summary>
            /// 優先度。
            /// </summary>
            public int Priority { get { return m_Priority; } }
            /// <summary>
            /// 繰り返しが可能かどうか。
            /// </summary>
            public bool IsRepeat { get { return m_isRepeat; } }
            /// <summary>
            /// 回想シーンID。
            /// </summary>
            public int RecollectionId { get { return m_RecollectionId; } }
            /// <summary>
            /// 条件式の要素のリスト。
            /// </summary>
            public IReadOnlyList<ITopicConditionElement> ElementList => m_ElementList;
            /// <summary>
            /// ITopicConditionMaster に変換します。
            /// </summary>
            public ITopicConditionMaster GetMaster() { return this; }
        }
    }

    /// <summary>
    /// Helper that returns the registered topic condition records as ITopicConditionMaster values.
    /// </summary>
    public static class TopicConditionMasterDataUtil
    {
        public static IEnumerable<ITopicConditionMaster> GetTopicConditionMasterDictionary()
        {
            // The dictionary is resolved when this method is called, but Select is deferred:
            // records are mapped only when the result is enumerated, and mapped again on each
            // enumeration.
            return HeavisideCreations.ServiceLocator.ResolveOrderedDictionary<ITopicConditionMasterDataRecord>().Enumerable.Select(
                record => {
                    // For the Record type above, GetMaster returns the record itself, so no new
                    // object is made.
                    return record.GetMaster();
                });
        }

    }
}
