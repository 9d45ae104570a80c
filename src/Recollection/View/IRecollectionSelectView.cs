namespace Fensalix.Recollection.View
{
    /// <summary>回想選択の表示</summary>
    internal interface IRecollectionSelectView
    {
    }
}
