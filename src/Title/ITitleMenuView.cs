using HeavisideCreations.Sts;
using HeavisideCreations.UI.Menu;

namespace Fensalix.Title
{
    /// <summary>タイトルメニューのビュー。ReceiveArgs reads "MenuItemList".</summary>
    internal interface ITitleMenuView : IMenuView, ISink
    {
    }
}
