/*
 * Records the pouring step's taste, elapsed time and average water amount. It can be copied from
 * any IPouringResult. Visit lets the taste visit its own fields first, then passes the two floats
 * to the save-data visitor.
 */
using HeavisideCreations.SaveData;
using Fensalix.Coffee.Controller;

namespace Fensalix.UserData
{
    /// <summary>
    /// コーヒーを淹れる処理の結果
    /// </summary>
    internal sealed class PouringResult : IVisitable, IPouringResult
    {
        private CoffeeTaste m_CoffeeTaste;
        private float m_ElapsedTime;
        private float m_WaterAmountAverage;

        public Fensalix.Coffee.Model.ICoffeeTaste CoffeeTaste => m_CoffeeTaste;
        public float ElapsedTime => m_ElapsedTime;
        public float WaterAmountAverage => m_WaterAmountAverage;

        public PouringResult()
        {
            // A non-null taste is created, so a new result can be visited at once.
            m_CoffeeTaste = new CoffeeTaste();
            m_ElapsedTime = 0.0f;
            m_WaterAmountAverage = 0.0f;
        }

        public PouringResult(IPouringResult source)
        {
            // Builds a separate CoffeeTaste from the source's values. The source and its taste
            // must be non-null.
            m_CoffeeTaste = new CoffeeTaste(source.CoffeeTaste);
            m_ElapsedTime = source.ElapsedTime;
            m_WaterAmountAverage = source.WaterAmountAverage;
        }

        public void Visit(ISaveDataVisitor visitor)
        {
            // The nested taste comes first, then the elapsed time, then the average water amount.
            m_CoffeeTaste.Visit(visitor);
            visitor.VisitFloat(ref m_ElapsedTime, 1, 376063151u, 0.0f);
            visitor.VisitFloat(ref m_WaterAmountAverage, 1, 1215608002u, 0.0f);
        }
    }
}
