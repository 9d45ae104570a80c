/*
 * Holds one brewing record: a bean index, a taste, a scooped amount, and the pre-infusion and
 * pouring results. The copy constructors build new nested objects from interface sources instead
 * of keeping the source's references. Visit passes the two ints by reference to the save-data
 * visitor and lets each nested object visit its own fields in between. That order is fixed by the
 * code.
 */
using HeavisideCreations.SaveData;
using Fensalix.Coffee.Controller;
using Fensalix.Coffee.Model;
using Fensalix.UserData.Model;

namespace Fensalix.UserData
{
    /// <summary>
    /// コーヒーのログ
    /// </summary>
    internal sealed class CoffeeLog : IVisitable, ICoffeeLog
    {
        //-----------
        #region Field

        private int m_CoffeeBeanIndex;
        
        /// <summary>
        /// Taste of the finished cup, kept separately from the tastes stored inside the two result
        /// objects.
        /// </summary>
        private CoffeeTaste m_CoffeeTaste;
        
        /// <summary>
        /// Scooped amount; a new log holds 0, matching the default given to the visitor.
        /// </summary>
        private int m_ScoopedAmount;
        
        /// <summary>
        /// Result of the pre-infusion step; it must be non-null for Visit to work.
        /// </summary>
        private PreInfusionResult m_PreInfusionResult;

        /// <summary>
        /// Result of the pouring step; it must be non-null for Visit to work.
        /// </summary>
        private PouringResult m_PouringResult;

        #endregion


        //-----------
        #region Property

        public int CoffeeBeanIndex => m_CoffeeBeanIndex;
        
        public ICoffeeTaste CoffeeTaste => m_CoffeeTaste;
        
        public int ScoopedAmount => m_ScoopedAmount;
        
        public IPreInfusionResult PreInfusionResult => m_PreInfusionResult;
        
        public IPouringResult PouringResult => m_PouringResult;

        #endregion

        //-----------
        #region Public method

        public CoffeeLog()
        {
            m_CoffeeBeanIndex = 0;
            // The default constructor creates every nested object, so a fresh log can be visited
            // immediately.
            m_CoffeeTaste = new CoffeeTaste();
            m_ScoopedAmount = 0;
            m_PreInfusionResult = new PreInfusionResult();
            m_PouringResult = new PouringResult();
        }

        /// <summary>
        /// The source and all three of its nested members must be non-null, since each one is read
        /// to build a new object.
        /// </summary>
        public CoffeeLog(ICoffeeLog source)
        {
            m_CoffeeBeanIndex = source.CoffeeBeanIndex;
            m_CoffeeTaste = new CoffeeTaste(source.CoffeeTaste);
            m_ScoopedAmount = source.ScoopedAmount;
            m_PreInfusionResult = new PreInfusionResult(source.PreInfusionResult);
            m_PouringResult = new PouringResult(source.PouringResult);
        }
        
        public CoffeeLog(int coffeeBeanIndex, ICoffeeTaste coffeeTaste, int scoopedAmount, IPreInfusionResult preInfusionResult, IPouringResult pouringResult)
        {
            m_CoffeeBeanIndex = coffeeBeanIndex;
            // Unlike the copy constructor, this one accepts nulls and leaves the matching field
            // null. Visit calls into every nested object, so such a log must not be visited.
            m_CoffeeTaste = coffeeTaste != null ? new CoffeeTaste(coffeeTaste) : null;
            m_ScoopedAmount = scoopedAmount;
            m_PreInfusionResult = preInfusionResult != null ? new PreInfusionResult(preInfusionResult) : null;
            m_PouringResult = pouringResult != null ? new PouringResult(pouringResult) : null;
        }
        
        public void Visit(ISaveDataVisitor visitor)
        {
            // The last argument, 0, equals the value the default constructor sets.
            visitor.VisitInt(ref m_CoffeeBeanIndex, 1, 374146854, 0);
            // The taste is visited between the bean index and the scooped amount, so its five
            // floats come at that point in the sequence.
            m_CoffeeTaste.Visit(visitor);
            visitor.VisitInt(ref m_ScoopedAmount, 1, 443096496, 0);
            m_PreInfusionResult.Visit(visitor);
            m_PouringResult.Visit(visitor);
        }
        
        #endregion
    }
}
