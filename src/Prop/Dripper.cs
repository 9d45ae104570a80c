/*
 * Dripper prop that keeps its brewing state in fields and rebuilds one status line through
 * SetState whenever any setter runs.
 */
namespace Fensalix.Prop
{
    /// <summary>ドリッパー</summary>
    internal sealed class Dripper : AnimatableProp, IDripper
    {
        private bool m_hasPowder;
        private bool m_isConvecting;
        private float m_InflationBefore;
        private float m_InflationAfter;
        private float m_Foam;
        private float m_Deflation;

        /// <summary>
        /// Rates are 0 to 1 and shown as whole percentages; for example, foam 0.456 gives "foam
        /// 46%". Without powder, every other field is hidden.
        /// </summary>
        protected override string State => !m_hasPowder ? "empty"
            : $"coffee powder, bloom {m_InflationBefore * 100:0}%/{m_InflationAfter * 100:0}%, foam {m_Foam * 100:0}%, settled {m_Deflation * 100:0}%{(m_isConvecting ? ", convecting" : "")}";

        public void SetPowder(bool hasPowder) => SetState(ref m_hasPowder, hasPowder);
        public void SetIsConvecting(bool isConvecting) => SetState(ref m_isConvecting, isConvecting);
        public void SetInflationRateBeforePreInfusion(float rate01) => SetState(ref m_InflationBefore, rate01);
        public void SetInflationRateAfterPreInfusion(float rate01) => SetState(ref m_InflationAfter, rate01);
        public void SetFoamRate(float rate01) => SetState(ref m_Foam, rate01);
        public void SetDeflationRate(float rate01) => SetState(ref m_Deflation, rate01);
    }
}
