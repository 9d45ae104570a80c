/*
 * The pouring step's outcome: the taste it produced, the time it took and the average water
 * amount.
 */
using Fensalix.Coffee.Model;

namespace Fensalix.Coffee.Controller
{
    /// <summary>コーヒーを淹れる処理の結果</summary>
    public interface IPouringResult
    {
        ICoffeeTaste CoffeeTaste { get; }
        float ElapsedTime { get; }
        float WaterAmountAverage { get; }
    }
}
