/*
 * Keeps glossary progress as a map from term id to the int value of a GlossaryProgressType. The
 * map is exposed read-only and changed only through SetProgress. The copy constructor builds its
 * map with ToDictionary from the source's map. Visit passes the field by reference, so the visitor
 * can replace the dictionary instance.
 */
using System.Collections.Generic;
using HeavisideCreations.Extensions;
using HeavisideCreations.SaveData;
using Fensalix.Glossary.Model;

namespace Fensalix.UserData.Model
{
    /// <summary>
    /// 解放情報のコレクション
    /// </summary>
    internal sealed class GlossaryProgressCollection :
        IModifiableGlossaryProgressCollection,
        IGlossaryProgressCollection,
        IVisitable
    {
        //-----------
        #region Field

        /// <summary>
        /// 進行状況
        /// Key = 用語ID, Value = GlossaryProgressType
        /// </summary>
        private Dictionary<int, int> m_Progress;

        #endregion

        #region Property

        /// <summary>
        /// 進行状況の辞書
        /// Key = 用語ID, Value = GlossaryProgressType
        /// </summary>
        public IReadOnlyDictionary<int, int> ProgressDictionary => m_Progress;

        #endregion

        //-----------
        #region Public method

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public GlossaryProgressCollection()
        {
            // Starts empty; a term without an entry has no stored progress.
            m_Progress = new Dictionary<int, int>();
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public GlossaryProgressCollection(IGlossaryProgressCollection source)
        {
            // フィールドのコピー
            m_Progress = source.ProgressDictionary.ToDictionary();
        }
        
        public void SetProgress(int glossaryIdInt, GlossaryProgressType progressType)
        {
            // Overwrites any earlier value for the id. Nothing stops progress from moving to a
            // lower type.
            m_Progress[glossaryIdInt] = (int)progressType;
        }

        public void Visit(ISaveDataVisitor visitor)
        {
            // Only this one dictionary is visited; there are no other fields.
            visitor.VisitIntIntDictionary(ref m_Progress, 1, 97836557u, 560265811u);
        }
        
        #endregion
    }
}
