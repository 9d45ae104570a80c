/*
 * Decides whether a recollection opens by checking each unlock condition against stored progress
 * and the opened and total counts that the caller supplies. Conditions are combined with All, so
 * an empty list also counts as unlocked.
 */
using System.Collections.Generic;
using System.Linq;
using Fensalix.Recollection.Model;

namespace Fensalix.Recollection.Controller
{
    /// <summary>回想の解放条件の判定</summary>
    public static class RecollectionUnlockUtil
    {
        /// <summary>True when every condition holds; no condition means unlocked.</summary>
        public static bool IsUnlocked(IReadOnlyList<IRecollectionUnlockCondition> conditions,
            IRecollectionProgressCollection progress, int openedCount, int totalCount)
        {
            return conditions == null || conditions.All(condition => IsMet(condition, progress, openedCount, totalCount));
        }

        private static bool IsMet(IRecollectionUnlockCondition condition,
            IRecollectionProgressCollection progress, int openedCount, int totalCount)
        {
            switch (condition.Type)
            {
                case UnlockConditionType.RecollectionCompleted:
                    return condition.Args.All(id => progress.GetProgress(id) == RecollectionProgressType.Completed);
                case UnlockConditionType.OpenedCount:
                    return openedCount >= condition.Args[0];
                case UnlockConditionType.OpenedPercentage:
                    // Integer cross-multiplication avoids division. With 30% required and 30
                    // recollections in total, 9 opened gives 900 >= 900 and passes, while 8 gives
                    // 800 and fails.
                    return openedCount * 100 >= condition.Args[0] * totalCount;
                default:
                    // Unknown condition types never unlock.
                    return false;
            }
        }
    }
}
