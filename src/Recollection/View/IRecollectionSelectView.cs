/*
 * Menu view that also accepts prebuilt label strings for its rows.
 */
using System.Collections.Generic;
using HeavisideCreations.UI.Menu;

namespace Fensalix.Recollection.View
{
    /// <summary>回想選択の表示: 選べる回想を一行ずつ並べるメニュー</summary>
    internal interface IRecollectionSelectView : IMenuView
    {
        void SetRecollections(IReadOnlyList<string> labels);
    }
}
