using HeavisideCreations;
using HeavisideCreations.Input;
using HeavisideCreations.UI.Menu;
using System;
using Fensalix.Config;
using UnityEngine;
using UniRx;

namespace Fensalix.Option
{
    /// <summary>
    /// オプションを選択がするメニューの処理
    /// </summary>
    internal interface IOptionSelectMenuPresenter : IMenuPresenter, IDisposable
    {
        #region properties

        /// <summary>
        /// オプションのリセットを通知するオブザーバー
        /// </summary>
        IObservable<Unit> Reset { get; }

        #endregion properties
    }
}
