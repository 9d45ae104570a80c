using System;
using System.Collections.Generic;
using Fensalix.Recollection.Model;
using Fensalix.Recollection.View;
using HeavisideCreations.UI.Menu;

namespace Fensalix.Recollection.Controller
{
    /// <summary>回想選択メニューの生成</summary>
    internal static class RecollectionSelectMenuFactory
    {
        public static IMenuPresenter CreateRecollectionSelectMenuPresenter(IReadOnlyDictionary<int, IRecollectionMaster> masters,
            IModifiableRecollectionProgressCollection progress, IRecollectionSelectView view)
        {
            throw new NotImplementedException();
        }
    }
}
