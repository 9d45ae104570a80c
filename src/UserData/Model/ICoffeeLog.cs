/*
 * Read-only record that combines a bean index, a taste, a scooped amount, and pre-infusion and
 * pouring results.
 */
using Fensalix.Coffee.Controller;
using Fensalix.Coffee.Model;

namespace Fensalix.UserData.Model
{
    /// <summary>コーヒーのログ</summary>
    public interface ICoffeeLog
    {
        /// <summary>-1 when no bean was selected.</summary>
        int CoffeeBeanIndex { get; }
        ICoffeeTaste CoffeeTaste { get; }
        int ScoopedAmount { get; }
        IPreInfusionResult PreInfusionResult { get; }
        IPouringResult PouringResult { get; }
    }
}
