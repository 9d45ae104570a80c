/*
 * Adds two helpers to IUserDataManager that look through its slot metadata and ignore the slots
 * whose metadata is empty.
 */
using System.Linq;
using Fensalix.UserData.Model;

namespace Fensalix.UserData
{
    internal static class IUserDataManagerExtensions
    {
        public static bool HasNonEmptySlot(this IUserDataManager userDataManager)
        {
            // Returns false when the list is empty or every entry is empty.
            return userDataManager.MetaDataList.Any(metaData => !metaData.IsEmpty());
        }

        public static Model.IUserMetaData GetLatestMetaData(this IUserDataManager userDataManager)
        {
            // Returns null when no slot is non-empty. Because OrderByDescending is stable, equal
            // timestamps keep list order, so the lower slot wins.
            return userDataManager.MetaDataList.Where(metaData => !metaData.IsEmpty()).OrderByDescending(metaData => metaData.TimeStamp).FirstOrDefault();
        }
    }
}
