using HeavisideCreations.MasterData;

namespace Fensalix.Recollection.Model
{
    /// <summary>
    /// 回想マスタの行が実装しているインターフェース。
    /// </summary>
    public interface IRecollectionMasterDataRecord : IIdentifiable, IIndexable
    {
        /// <summary>
        /// マスタを取得する。
        /// </summary>
        IRecollectionMaster GetMaster();
    }
}
