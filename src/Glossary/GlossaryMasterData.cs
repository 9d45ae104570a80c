/*
 * Defines the glossary master data table, initialized with the Data/Glossary path, whose records
 * each act as their own master entry and carry both a string ID and its parsed integer form.
 */
using Fensalix.Glossary.Model;
using Fensalix.MasterData;
using HeavisideCreations.MasterData;
using System;
using UnityEngine;

namespace Fensalix.Glossary
{
    public class GlossaryMasterData : MasterDataOrderedDictionary<GlossaryMasterData.Record, IGlossaryMasterDataRecord>
    {
        public const string c_DataPath = @"Data/Glossary";

        public static void Initialize()
        {
            InitializeImpl(c_DataPath);
        }

        [Serializable]
        public class Record : IGlossaryMasterDataRecord, IGlossaryMaster
        {
            [SerializeField] private int m_Index;
            [SerializeField] private string m_Id;
            [SerializeField] private int m_IdInt;

            public Record(int index, string id)
            {
                m_Index = index;
                m_Id = id;
                // int.Parse throws on a null, non-numeric or out-of-range ID, so every glossary ID
                // must be a decimal integer; for example "0042" stores 42.
                m_IdInt = int.Parse(id);
            }

            public int Index => m_Index;

            public string Id => m_Id;
            int IGlossaryMaster.Id => m_IdInt;

            public IGlossaryMaster GetMaster()
            {
                return this;
            }
        }
    }

}
