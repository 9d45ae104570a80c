/*
 * The pre-infusion step's outcome, shaped like the pouring result: taste, time taken and average
 * water amount.
 */
using Fensalix.Coffee.Model;

namespace Fensalix.Coffee.Controller
{
    /// <summary>蒸らし処理の結果</summary>
    public interface IPreInfusionResult
    {
        ICoffeeTaste CoffeeTaste { get; }
        float ElapsedTime { get; }
        float WaterAmountAverage { get; }
    }
}
