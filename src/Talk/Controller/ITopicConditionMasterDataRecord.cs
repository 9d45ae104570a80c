using HeavisideCreations.MasterData;

namespace Fensalix.Talk.Controller
{
    /// <summary>
    /// トピック分岐条件マスタの行が実装しているインターフェース。
    /// </summary>
    public interface ITopicConditionMasterDataRecord : IIdentifiable, IIndexable
    {
        /// <summary>
        /// マスタを取得する。
        /// </summary>
        ITopicConditionMaster GetMaster();
    }
}
