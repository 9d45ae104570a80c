/*
 * Write-only control of the dripper's brewing display, from loaded powder through bloom, foam and
 * settling.
 */
namespace Fensalix.Prop
{
    /// <summary>ドリッパー。Rates run from 0 to 1.</summary>
    public interface IDripper
    {
        void SetPowder(bool hasPowder);
        void SetIsConvecting(bool isConvecting);
        void SetInflationRateBeforePreInfusion(float rate01);
        void SetInflationRateAfterPreInfusion(float rate01);
        void SetFoamRate(float rate01);
        void SetDeflationRate(float rate01);
    }
}
