/*
 * Keeps two maps keyed by recollection id. One holds progress as the int value of a
 * RecollectionProgressType. The other holds a prior-skill flag stored as 0 or 1. Both are
 * read-only to readers and changed through their setters. The copy constructor builds both maps
 * with ToDictionary from the source. Visit passes both maps by reference to the save-data visitor,
 * progress first.
 */
using System.Collections.Generic;
using HeavisideCreations.Extensions;
using HeavisideCreations.SaveData;
using Fensalix.Recollection.Model;

namespace Fensalix.UserData.Model
{
    /// <summary>
    /// 解放情報のコレクション
    /// </summary>
    internal sealed class RecollectionProgressCollection :
        IModifiableRecollectionProgressCollection,
        IRecollectionProgressCollection,
        IVisitable
    {
        //-----------
        #region Field

        /// <summary>
        /// 進行状況
        /// Key = 回想ID, Value = RecollectionProgressType
        /// </summary>
        private Dictionary<int, int> m_Progress;
        
        /// <summary>
        /// 事前スキルゲットフラグ
        /// Key = 回想ID, Value = 0 or 1 の int（厳密には bool値）
        /// </summary>
        private Dictionary<int, int> m_PriorSkillGetFlags;

        #endregion

        #region Property

        /// <summary>
        /// 進行状況の辞書
        /// Key = 回想ID, Value = RecollectionProgressType
        /// </summary>
        public IReadOnlyDictionary<int, int> ProgressDictionary => m_Progress;

        /// <inheritdoc cref="IRecollectionProgressCollection.PriorSkillGetFlags"/>
        public IReadOnlyDictionary<int, int> PriorSkillGetFlags => m_PriorSkillGetFlags;

        #endregion

        //-----------
        #region Public method

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public RecollectionProgressCollection()
        {
            // Both maps start empty, so no recollection has progress or a flag until a setter
            // runs.
            m_Progress = new Dictionary<int, int>();
            // An id with no entry here is different from one stored as 0, so readers must handle a
            // missing key.
            m_PriorSkillGetFlags = new Dictionary<int, int>();
        }

        /// <summary>
        /// コンストラクタ。
        /// 指定したインスタンスの内容を、インスタンスにコピーします。
        /// </summary>
        /// <param name="source">コピー元インスタンス</param>
        public RecollectionProgressCollection(IRecollectionProgressCollection source)
        {
            // フィールドのコピー
            m_Progress = source.ProgressDictionary.ToDictionary();
            // The source must be non-null and expose both dictionaries.
            m_PriorSkillGetFlags = source.PriorSkillGetFlags.ToDictionary();
        }
        
        /// <summary>
        /// 回想の解放情報を設定します。
        /// </summary>
        /// <param name="recollectionIdInt">回想ID</param>
        /// <param name="progressType">進行状況</param>
        public void SetProgress(int recollectionIdInt, RecollectionProgressType progressType)
        {
            // Replaces any previous value for the id. No ordering between progress types is
            // enforced.
            m_Progress[recollectionIdInt] = (int)progressType;
        }

        /// <summary>
        /// Converts the bool to 1 for true and 0 for false, so the map only ever holds 0 or 1 when
        /// written through this method.
        /// </summary>
        public void SetPriorSkillGetFlag(int recollectionIdInt, bool flag)
        {
            m_PriorSkillGetFlags[recollectionIdInt] = flag ? 1 : 0;
        }
        
        public void Visit(ISaveDataVisitor visitor)
        {
            // Progress is visited before the flags; the two dictionaries use separate argument
            // sets.
            visitor.VisitIntIntDictionary(ref m_Progress, 1, 3248360895u, 1075753208u);
            visitor.VisitIntIntDictionary(ref m_PriorSkillGetFlags, 1, 193130879u, 1047337225u);
        }
        
        #endregion
    }
}
