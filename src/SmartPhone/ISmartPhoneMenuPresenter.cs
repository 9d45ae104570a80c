/*
 * Smartphone menu presenter that also reports save-slot, load-slot and recollection choices and
 * accepts user metadata.
 */
using System;
using Fensalix.Recollection.Model;
using Fensalix.UserData.Model;
using HeavisideCreations.UI.Menu;

namespace Fensalix.SmartPhone
{
    /// <summary>スマートフォンメニュー</summary>
    internal interface ISmartPhoneMenuPresenter : IMenuPresenter
    {
        IObservable<int> SaveDecided { get; }
        IObservable<int> LoadDecided { get; }
        IObservable<IRecollectionMaster> RecollectionDecided { get; }
        void SetUserMetaData(IUserMetaData metaData);
    }
}
