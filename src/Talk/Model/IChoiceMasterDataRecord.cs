using HeavisideCreations.MasterData;

namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 選択肢マスタの行が実装するインターフェース。
    /// </summary>
    public interface IChoiceMasterDataRecord : IIdentifiable, IIndexable
    {
        /// <summary>
        /// マスタを取得する。
        /// </summary>
        IChoiceMaster GetMaster();
    }
}
