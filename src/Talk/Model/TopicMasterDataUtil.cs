/*
 * Builds a topic master lookup keyed by each registered topic record's string ID.
 */
using Fensalix.MasterData;
using HeavisideCreations;
using System.Collections.Generic;
using System.Linq;

namespace Fensalix.Talk.Model
{
    // ITopicMasterDataRecordからITopicMasterなデータ取得に利用するクラス
    public static class TopicMasterDataUtil
    {
        public static IReadOnlyDictionary<string, ITopicMaster> GetTopicMasterDictionary()
        {
            // ToDictionary throws ArgumentException when two topic records share an ID, so IDs
            // must be unique.
            return ServiceLocator
                .ResolveOrderedDictionary<ITopicMasterDataRecord>()
                .Enumerable
                .ToDictionary(
                    data => data.Id,
                    data => data.GetMaster());
        }
    }
}
