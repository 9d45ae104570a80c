/*
 * Two shared key help entries, built once when the class is first used, each pairing a message id
 * with key type numbers.
 */
using HeavisideCreations.UI.KeyHelp;

namespace Fensalix.UI.Instruction
{
    /// <summary>メニューの操作説明 (選択・決定)</summary>
    internal static class MenuKeyHelp
    {
        public static readonly IKeyHelpViewModel s_SelectHelp = KeyHelpViewModelFactory.Create("MID_HELP_MENU_SELECT", new[] { 0, 1 });
        public static readonly IKeyHelpViewModel s_DecideHelp = KeyHelpViewModelFactory.Create("MID_HELP_MENU_DECIDE", new[] { 4 });
    }
}
