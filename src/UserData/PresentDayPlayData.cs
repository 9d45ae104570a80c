/*
 * Stores present-day play state: the id of the last recollection played and whether it was cleared
 * and whether it was repeated. It also stores whether play starts in the present day, which
 * defaults to true. The three recollection fields change together through one setter; the start
 * flag has its own setter. Visit passes all four fields by reference to the save-data visitor.
 */
using HeavisideCreations.SaveData;
using Fensalix.UserData.Model;

namespace Fensalix.UserData
{
    /// <summary>
    /// 現代パート中のプレイデータ
    /// </summary>
    internal sealed class PresentDayPlayData : IVisitable, IModifiablePresentDayPlayData, IPresentDayPlayData
    {
        //-----------
        #region Field

        private int m_PreviousRecollectionId;
        
        /// <summary>
        /// Describes the same recollection as m_PreviousRecollectionId and is only set alongside
        /// it.
        /// </summary>
        private bool m_isPreviousRecollectionCleared;
        
        /// <summary>
        /// Like the cleared flag, this is written only together with the id.
        /// </summary>
        private bool m_isPreviousRecollectionRepeated;
        
        /// <summary>
        /// The only field whose default is true, both here and in Visit.
        /// </summary>
        private bool m_StartsWithPresentDay;
        
        #endregion
        
        //-----------
        #region Property

        public int PreviousRecollectionId => m_PreviousRecollectionId;
        
        public bool IsPreviousRecollectionCleared => m_isPreviousRecollectionCleared;
        
        public bool IsPreviousRecollectionRepeated => m_isPreviousRecollectionRepeated;
        
        public bool StartsWithPresentDay => m_StartsWithPresentDay;

        #endregion
        
        //-----------
        #region Public method

        public PresentDayPlayData()
        {
            // Id 0 with both flags false describes the state before any recollection is recorded.
            m_PreviousRecollectionId = 0;
            m_isPreviousRecollectionCleared = false;
            m_isPreviousRecollectionRepeated = false;
            // New data starts in the present day; Visit uses the same default of true.
            m_StartsWithPresentDay = true;
        }

        public PresentDayPlayData(IPresentDayPlayData source)
        {
            // Copies all four values; the source must be non-null.
            m_PreviousRecollectionId = source.PreviousRecollectionId;
            m_isPreviousRecollectionCleared = source.IsPreviousRecollectionCleared;
            m_isPreviousRecollectionRepeated = source.IsPreviousRecollectionRepeated;
            m_StartsWithPresentDay = source.StartsWithPresentDay;
        }

        /// <summary>
        /// Sets all three at once so the id and its flags never describe different recollections.
        /// </summary>
        public void SetPreviousRecollection(int recollectionId, bool isCleared, bool isRepeated)
        {
            m_PreviousRecollectionId = recollectionId;
            m_isPreviousRecollectionCleared = isCleared;
            m_isPreviousRecollectionRepeated = isRepeated;
        }

        /// <summary>
        /// Independent of the recollection fields; changing it does not touch them.
        /// </summary>
        public void SetStartsWithPresentDay(bool startsWithPresentDay)
        {
            m_StartsWithPresentDay = startsWithPresentDay;
        }
        
        public void Visit(ISaveDataVisitor visitor)
        {
            // Each default matches the value set by the default constructor.
            visitor.VisitInt(ref m_PreviousRecollectionId, 1, 4134006588, 0);
            visitor.VisitBool(ref m_isPreviousRecollectionCleared, 1, 3175633671, false);
            visitor.VisitBool(ref m_isPreviousRecollectionRepeated, 1, 2771746617, false);
            visitor.VisitBool(ref m_StartsWithPresentDay, 1, 2691974238, true);
        }

        #endregion
    }
}
