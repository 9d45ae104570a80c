namespace Fensalix.Coffee.View
{
    /// <summary>ミルの効率の表示</summary>
    internal interface IMillingEfficiencyView
    {
    }
}
