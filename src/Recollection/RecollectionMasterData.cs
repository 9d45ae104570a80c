/*
 * Defines the recollection table, initialized with the Data/Recollection path; each record is its
 * own master entry and bundles the owning person index, content and background types, an
 * achievement flag, a calendar date and lists of unlock and clear conditions. The string ID is
 * parsed to an integer at construction, and that integer is what IRecollectionMaster.Id and
 * RecollectionMasterDataUtil's lookup use.
 */
using Fensalix.MasterData;
using Fensalix.Recollection.Controller;
using Fensalix.Recollection.Model;
using HeavisideCreations.MasterData;
using System;
using UnityEngine;
using UnityEngine.Assertions;

namespace Fensalix.Recollection
{
    public class RecollectionMasterData : MasterDataOrderedDictionary<RecollectionMasterData.Record, IRecollectionMasterDataRecord>
    {
        public const string c_DataPath = @"Data/Recollection";

        public static void Initialize()
        {
            InitializeImpl(c_DataPath);
        }

        [Serializable]
        public class Record : IRecollectionMasterDataRecord, IRecollectionMaster
        {
            [SerializeField] private int m_Index;
            [SerializeField] private string m_Id;
            /// <summary>
            /// コンストラクタでパースしたものを利用します
            /// </summary>
            [SerializeField] private int m_IdInt;
            /// <summary>
            /// どのCharacterAssetに紐づくか
            /// </summary>
            [SerializeField] private int m_PersonIndex;
            [SerializeField] private ContentType m_ContentType;
            [SerializeField] private int m_CoffeeExp;
            /// <summary>
            /// 使用する背景の列挙子
            /// </summary>
            [SerializeField] private BackgroundType m_BackgroundType;
            [SerializeField] private bool m_isAchievement;
            [SerializeField] private int m_Year;
            [SerializeField] private int m_Month;
            [SerializeField] private int m_Day;

            [SerializeField] private RecollectionUnlockConditionElement[] m_UnlockConditions;
            [SerializeField] private RecollectionClearConditionElement[] m_ClearConditions;

            public Record(int index, string id)
            {
                m_Index = index;
                m_Id = id;
                // int.Parse throws on null, non-numeric or out-of-range text, so every
                // recollection ID must be a decimal integer.
                m_IdInt = int.Parse(id);
            }

            public int Index => m_Index;

            public string Id => m_Id;
            int IRecollectionMaster.Id => m_IdInt;
            public int PersonIndex => m_PersonIndex;
            public ContentType ContentType => m_ContentType;
            public BackgroundType BackgroudType => m_BackgroundType;
            public bool IsAchievement => m_isAchievement;
            /// <summary>
            /// The serialized element arrays are handed out directly as read-only lists, not
            /// copied.
            /// </summary>
            public System.Collections.Generic.IReadOnlyList<IRecollectionUnlockCondition> UnlockConditions => m_UnlockConditions;

            public System.Collections.Generic.IReadOnlyList<IRecollectionClearCondition> ClearConditions => m_ClearConditions;

            /// <summary>
            /// A new DateTime is built on each access and throws ArgumentOutOfRangeException for
            /// invalid parts, such as year 0, month 13 or April 31.
            /// </summary>
            public System.DateTime Date => new System.DateTime(m_Year, m_Month, m_Day);

            public IRecollectionMaster GetMaster()
            {
                return this;
            }
        }
    }
}
