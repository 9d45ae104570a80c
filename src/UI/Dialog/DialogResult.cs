/*
 * Row indices 0 and 1, named YES and NO, for choice dialog results.
 */
namespace Fensalix.UI.Dialog
{
    /// <summary>選択ダイアログの結果 (選択肢の番号)</summary>
    internal static class DialogResult
    {
        public const int YES = 0;
        public const int NO = 1;
    }
}
