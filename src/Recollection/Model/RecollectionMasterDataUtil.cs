/*
 * Builds a lookup of recollection masters keyed by their integer ID from the registered
 * recollection record table.
 */
using Fensalix.MasterData;
using HeavisideCreations;
using System.Collections.Generic;
using System.Linq;

namespace Fensalix.Recollection.Model
{
    // IRecollectionMasterDataRecordからIRecollectionMasterなデータ取得に利用するクラス
    public static class RecollectionMasterDataUtil
    {
        public static IReadOnlyDictionary<int, IRecollectionMaster> GetMasterDictionary()
        {
            // ToDictionary throws on duplicate keys, so string IDs "7" and "07", both parsing to
            // 7, would make this call fail.
            return ServiceLocator
                .ResolveOrderedDictionary<IRecollectionMasterDataRecord>()
                .Enumerable
                .Select(data => data.GetMaster())
                .ToDictionary(
                    master => master.Id,
                    master => master);
        }
    }
}
