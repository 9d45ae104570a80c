/*
 * Stores five float taste values. They can be copied from any ICoffeeTaste and are passed by
 * reference to the save-data visitor.
 */
using HeavisideCreations.SaveData;
using Fensalix.Coffee.Model;

namespace Fensalix.UserData
{
    /// <summary>
    /// コーヒーの味
    /// </summary>
    internal sealed class CoffeeTaste : IVisitable, ICoffeeTaste
    {
        //-----------
        #region Field

        private float m_Quality;
        
        /// <summary>
        /// Like the other four values, this stays 0 in an instance made with the empty constructor.
        /// </summary>
        private float m_Fruitiness;
        
        private float m_Acidity;

        private float m_Bitterness;
        
        private float m_Body;

        #endregion
        
        //-----------
        #region Property

        public float Quality => m_Quality;
        
        public float Fruitiness => m_Fruitiness;
        
        public float Acidity => m_Acidity;
        
        public float Bitterness => m_Bitterness;
        
        public float Body => m_Body;

        #endregion
        
        //-----------
        #region Public method

        public CoffeeTaste()
        {
            
        }
        
        /// <summary>
        /// Copies the five values as they are, with no clamping or validation. The source must be
        /// non-null.
        /// </summary>
        public CoffeeTaste(ICoffeeTaste source)
        {
            m_Quality = source.Quality;
            m_Fruitiness = source.Fruitiness;
            m_Acidity = source.Acidity;
            m_Bitterness = source.Bitterness;
            m_Body = source.Body;
        }

        public void Visit(ISaveDataVisitor visitor)
        {
            // Each default of 0f matches what the empty constructor leaves in the field.
            visitor.VisitFloat(ref m_Quality, 1, 2649268682u, 0f);
            visitor.VisitFloat(ref m_Fruitiness, 1, 2434954320u, 0f);
            visitor.VisitFloat(ref m_Acidity, 1, 2469161013u, 0f);
            visitor.VisitFloat(ref m_Bitterness, 1, 607526867u, 0f);
            visitor.VisitFloat(ref m_Body, 1, 135675271u, 0f);
        }

        #endregion
    }
}
