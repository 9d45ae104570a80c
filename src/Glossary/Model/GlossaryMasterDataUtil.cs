/*
 * Gathers every glossary master record registered in the service locator and indexes the resulting
 * masters by Id; ToDictionary throws if two records give the same Id.
 */
using HeavisideCreations;
using System.Collections.Generic;
using System.Linq;

namespace Fensalix.Glossary.Model
{
    // IGlossaryMasterDataRecordからIGlossaryMasterなデータ取得に利用するクラス
    public static class GlossaryMasterDataUtil
    {
        public static IReadOnlyDictionary<int, IGlossaryMaster> GetMasterDictionary()
        {
            return ServiceLocator
                .ResolveOrderedDictionary<IGlossaryMasterDataRecord>()
                .Enumerable
                .Select(data => data.GetMaster())
                .ToDictionary(
                    master => master.Id,
                    master => master);
        }
    }
}
