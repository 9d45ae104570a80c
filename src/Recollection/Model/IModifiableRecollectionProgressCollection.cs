/*
 * Write side of recollection progress, storing a progress type per recollection id.
 */
namespace Fensalix.Recollection.Model
{
    /// <summary>回想の解放情報の書き込み用インターフェース。</summary>
    public interface IModifiableRecollectionProgressCollection : IRecollectionProgressCollection
    {
        void SetProgress(int recollectionIdInt, RecollectionProgressType progressType);
    }
}
