/*
 * Static definition of one recollection: whom and what it involves, the background it uses, the
 * date it is shown and sorted by, and the conditions that open and clear it.
 */
using System;
using System.Collections.Generic;

namespace Fensalix.Recollection.Model
{
    /// <summary>回想マスタ</summary>
    public interface IRecollectionMaster
    {
        int Id { get; }
        int PersonIndex { get; }
        ContentType ContentType { get; }
        BackgroundType BackgroudType { get; }
        bool IsAchievement { get; }
        /// <summary>Every condition must hold for the recollection to open.</summary>
        IReadOnlyList<IRecollectionUnlockCondition> UnlockConditions { get; }
        IReadOnlyList<IRecollectionClearCondition> ClearConditions { get; }
        DateTime Date { get; }
    }
}
