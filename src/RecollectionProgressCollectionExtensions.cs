/*
 * Reads stored int progress values back as the enum and counts opened recollections.
 */
using System.Linq;
using Fensalix.Recollection.Model;

namespace Fensalix
{
    /// <summary>回想の解放情報の拡張メソッド</summary>
    public static class RecollectionProgressCollectionExtensions
    {
        /// <summary>An id that was never stored is Locked.</summary>
        public static RecollectionProgressType GetProgress(this IRecollectionProgressCollection collection, int recollectionId)
        {
            return collection.ProgressDictionary.TryGetValue(recollectionId, out var progress)
                ? (RecollectionProgressType)progress
                : RecollectionProgressType.Locked;
        }

        /// <summary>解放済み (Opened 以上) の回想数</summary>
        public static int GetUnlockedCount(this IRecollectionProgressCollection collection)
        {
            // Only stored entries are counted, and Opened, Played and Completed all qualify; for
            // example, values {1, 3, 0} give 2.
            return collection.ProgressDictionary.Values.Count(progress => progress >= (int)RecollectionProgressType.Opened);
        }
    }
}
