/*
 * Builds a choice master lookup keyed by each registered choice record's string ID.
 */
using Fensalix.MasterData;
using HeavisideCreations;
using System.Collections.Generic;
using System.Linq;

namespace Fensalix.Talk.Model
{
    // IChoiceMasterDataRecordからIChoiceMasterなデータ取得に利用するクラス
    public static class ChoiceMasterDataUtil
    {
        public static IReadOnlyDictionary<string, IChoiceMaster> GetChoiceMasterDictionary()
        {
            // ToDictionary throws ArgumentException if two records share an ID, so IDs must be
            // unique across the table.
            return ServiceLocator
                .ResolveOrderedDictionary<IChoiceMasterDataRecord>()
                .Enumerable
                .ToDictionary(
                    data => data.Id,
                    data => data.GetMaster());
        }
    }
}
