/*
 * Write side of present-day play data: records the previous recollection's outcome and the start
 * flag.
 */
namespace Fensalix.UserData.Model
{
    /// <summary>現代パート中のプレイデータの書き込み用インターフェース。</summary>
    public interface IModifiablePresentDayPlayData
    {
        void SetPreviousRecollection(int recollectionId, bool isCleared, bool isRepeated);
        void SetStartsWithPresentDay(bool startsWithPresentDay);
    }
}
