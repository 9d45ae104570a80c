namespace Fensalix.Day
{
    /// <summary>一日結果の金額</summary>
    internal interface IDayResultViewModel { }
}
