/*
 * Defines the topic table, initialized with the Data/Topic path, where each record is its own
 * master entry holding a topic ID and an ordered list of talk commands.
 */
using System.Collections.Generic;
using UnityEngine;
using Assert = UnityEngine.Assertions.Assert;
using HeavisideCreations.MasterData;

namespace Fensalix.Talk.Model
{
    public class TopicMasterData : MasterDataOrderedDictionary<TopicMasterData.Record, ITopicMasterDataRecord>
    {
        public const string c_DataPath = @"Data/Topic";
        
        public static void Initialize()
        {
            InitializeImpl(c_DataPath);
        }
        
        [System.Serializable]
        public class Record : ITopicMaster, ITopicMasterDataRecord
        {
            [SerializeField] private int m_Index;
            [SerializeField] private string m_Id;

            // シリアライズクラスがITalkCommandを読み込むために、それぞれのクラスのシリアライズに対応する必要があります
            [SerializeField, SerializeReference] private ITalkCommand[] m_CommandList;

            public Record(int index, string id)
            {
                m_Index = index;
                m_Id = id;
            }

            public int Index => m_Index;

            public string Id => m_Id;

            /// <summary>
            /// SerializeReference lets this one array hold mixed command subclasses such as
            /// MessageCommand and WaitCommand, each restored as its own type; the array is exposed
            /// directly, not copied.
            /// </summary>
            public IReadOnlyList<ITalkCommand> CommandList => m_CommandList;

            public ITopicMaster GetMaster()
            {
                return this;
            }
        }
    }
}
