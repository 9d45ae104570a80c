/*
 * One unlock condition: its type and integer arguments, read by RecollectionUnlockUtil.
 */
using System.Collections.Generic;

namespace Fensalix.Recollection.Model
{
    /// <summary>回想の解放条件</summary>
    public interface IRecollectionUnlockCondition
    {
        UnlockConditionType Type { get; }
        IReadOnlyList<int> Args { get; }
    }
}
