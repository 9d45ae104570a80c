using System.Collections.Generic;
using System.Linq;
using Fensalix.Recollection.Model;
using Fensalix.Recollection.View;
using Fensalix.SmartPhone;
using HeavisideCreations;
using HeavisideCreations.UI.Menu;
using IMessageManager = HeavisideCreations.Message.IMessageManager;

namespace Fensalix.Recollection.Controller
{
    /// <summary>回想選択メニューの生成</summary>
    internal static class RecollectionSelectMenuFactory
    {
        /// <summary>
        /// The rows are the selectable recollections: date, name and progress. Decided gives the row, which is
        /// the index in GetSelectableRecollections.
        /// </summary>
        public static IMenuPresenter CreateRecollectionSelectMenuPresenter(IReadOnlyDictionary<int, IRecollectionMaster> masters,
            IModifiableRecollectionProgressCollection progress, IRecollectionSelectView view)
        {
            var messages = ServiceLocator.Resolve<IMessageManager>();
            view.SetRecollections(GetSelectableRecollections(masters, progress)
                .Select(master => $"{master.Date.Month}/{master.Date.Day}  {messages.Get("MID_RECOLLECTION_TITLE_" + master.Id)}  "
                                  + messages.Get("MID_RECOLLECTION_PROGRESS_" + progress.GetProgress(master.Id).ToString().ToUpperInvariant()))
                .ToArray());
            return MenuPresenterFactory.CreateMenuPresenter(SmartPhoneMenuPresenter.c_Priority, 10, view, null, null, null);
        }

        /// <summary>Opened, played and completed recollections in date order (master order on the same date).</summary>
        public static IRecollectionMaster[] GetSelectableRecollections(IReadOnlyDictionary<int, IRecollectionMaster> masters,
            IRecollectionProgressCollection progress)
        {
            return masters.Values.Where(master => progress.GetProgress(master.Id) >= RecollectionProgressType.Opened)
                                 .OrderBy(master => master.Date)
                                 .ToArray();
        }
    }
}
