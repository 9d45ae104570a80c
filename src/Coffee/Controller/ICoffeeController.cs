/*
 * Read-only view of a cup being brewed, from the chosen bean through the pre-infusion and pouring
 * results to the taste they produce.
 */
using Fensalix.Coffee.Model;

namespace Fensalix.Coffee.Controller
{
    /// <summary>淹れている途中のコーヒー</summary>
    internal interface ICoffeeController
    {
        /// <summary>Null before a bean is chosen.</summary>
        ICoffeeBeanMaster SelectedBean { get; }
        ICoffeeTaste CoffeeTaste { get; }
        int ScoopedAmount { get; }
        IPreInfusionResult PreInfusionResult { get; }
        IPouringResult PouringResult { get; }
    }
}
