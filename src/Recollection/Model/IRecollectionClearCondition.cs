/*
 * One clear condition: its kind plus float arguments, such as a required taste threshold.
 */
using System.Collections.Generic;

namespace Fensalix.Recollection.Model
{
    /// <summary>回想のクリア条件</summary>
    public interface IRecollectionClearCondition
    {
        ClearConditionType Type { get; }
        IReadOnlyList<float> Args { get; }
    }
}
