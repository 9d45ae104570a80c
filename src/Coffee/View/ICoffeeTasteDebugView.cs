namespace Fensalix.Coffee.View
{
    /// <summary>コーヒー味覚デバッグ表示</summary>
    internal interface ICoffeeTasteDebugView
    {
    }
}
