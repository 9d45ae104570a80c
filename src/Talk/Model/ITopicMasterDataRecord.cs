using HeavisideCreations.MasterData;

namespace Fensalix.Talk.Model
{
    /// <summary>
    /// トピックマスタの行が実装しているインターフェース。
    /// </summary>
    public interface ITopicMasterDataRecord : IIdentifiable, IIndexable
    {
        /// <summary>
        /// マスタを取得する。
        /// </summary>
        ITopicMaster GetMaster();
    }
}
