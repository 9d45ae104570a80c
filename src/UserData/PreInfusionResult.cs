/*
 * Records the pre-infusion step's taste, elapsed time and average water amount. It is built empty
 * or copied from any IPreInfusionResult. Visit lets the taste visit its fields first, then passes
 * the two floats to the save-data visitor.
 */
using HeavisideCreations.SaveData;
using Fensalix.Coffee.Controller;

namespace Fensalix.UserData
{
    /// <summary>
    /// 蒸らし処理の結果
    /// </summary>
    internal sealed class PreInfusionResult : IVisitable, IPreInfusionResult
    {
        /// <summary>
        /// Always assigned by both constructors, so Visit can call into it.
        /// </summary>
        private CoffeeTaste m_CoffeeTaste;

        private float m_ElapsedTime;

        private float m_WaterAmountAverage;

        public Fensalix.Coffee.Model.ICoffeeTaste CoffeeTaste => m_CoffeeTaste;

        public float ElapsedTime => m_ElapsedTime;

        public float WaterAmountAverage => m_WaterAmountAverage;

        public PreInfusionResult()
        {
            // A zeroed taste is created, matching the 0 defaults given to the visitor.
            m_CoffeeTaste = new CoffeeTaste();
            m_ElapsedTime = 0f;
            m_WaterAmountAverage = 0f;
        }

        public PreInfusionResult(IPreInfusionResult source)
        {
            // A new CoffeeTaste is built from the source's taste values. A null source or taste
            // throws here.
            m_CoffeeTaste = new CoffeeTaste(source.CoffeeTaste);
            m_ElapsedTime = source.ElapsedTime;
            m_WaterAmountAverage = source.WaterAmountAverage;
        }

        public void Visit(ISaveDataVisitor visitor)
        {
            // The taste's five floats come before this object's own two.
            m_CoffeeTaste.Visit(visitor);
            visitor.VisitFloat(ref m_ElapsedTime, 1, 530429774u, 0f);
            visitor.VisitFloat(ref m_WaterAmountAverage, 1, 2957665997u, 0f);
        }
    }
}
