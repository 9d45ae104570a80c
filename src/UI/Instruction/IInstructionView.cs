/*
 * Contract to show a set of key help entries and to hide them.
 */
using HeavisideCreations.UI.KeyHelp;

namespace Fensalix.UI.Instruction
{
    /// <summary>操作説明の表示</summary>
    internal interface IInstructionView
    {
        void Show(params IKeyHelpViewModel[] helps);
        void Hide();
    }
}
