using System;
using System.Collections.Generic;
using System.Linq;
using HeavisideCreations;
using Fensalix.Coffee.Model.Skill;

namespace Fensalix.UserData.Model
{
    /// <summary>ユーザーデータの拡張メソッド</summary>
    public static class UserDataExtensions
    {
        /// <summary>True for a slot that was never saved: its TimeStamp keeps the default.</summary>
        public static bool IsEmpty(this IUserMetaData metaData)
        {
            return metaData.TimeStamp == default(DateTime);
        }

        /// <summary>
        /// The learned skill records in master order, each with its learned level capped at the
        /// record's MaxLevel.
        /// </summary>
        public static IEnumerable<(ICoffeeSkillMasterDataRecord Record, int Level)> GetEnableSkillRecords(this IUserData userData)
        {
            var skillLevels = userData.CoffeeSkillStatus.SkillLevels;
            return ServiceLocator
                .ResolveOrderedDictionary<ICoffeeSkillMasterDataRecord>()
                .Enumerable
                .Where(record => skillLevels.GetValueOrDefault(record.Index) > 0)
                .Select(record => (record, Math.Min(skillLevels[record.Index], record.MaxLevel)))
                .ToArray();
        }
    }
}
