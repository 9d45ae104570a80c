/*
 * Wraps a menu presenter and forwards every IMenuPresenter member to it. The inner presenter is
 * built on first use from the IMenuView on the same object and is bound to this component's
 * lifetime. Exit destroys the whole game object and then forwards the exit.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.UI.Menu;
using UniRx;

namespace Fensalix.Title
{
    /// <summary>クレジット (UI/Credit): 同じオブジェクトのIMenuViewのメニュー。Exitで閉じる</summary>
    internal sealed class CreditMenuPresenter : MonoBehaviourEx, IMenuPresenter
    {
        private IMenuPresenter m_Presenter;

        /// <summary>
        /// Built on first access through ??=, so every member shares one instance; AddTo(this)
        /// disposes it when this component is destroyed.
        /// </summary>
        private IMenuPresenter Presenter => m_Presenter ??= MenuPresenterFactory
            .CreateMenuPresenter(10, 10, GetComponent<IMenuView>(), null, null, null).AddTo(this);

        public IReadOnlyReactiveProperty<int> FocusingIndex => Presenter.FocusingIndex;
        public IObservable<int> Decided => Presenter.Decided;
        public IObservable<Unit> Cancelled => Presenter.Cancelled;

        public UniTask Enter(int initialFocusIndex, bool isInitialEnabled, IReadOnlyDictionary<string, object> args, CancellationToken cancellationToken)
        {
            return Presenter.Enter(initialFocusIndex, isInitialEnabled, args, cancellationToken);
        }

        public UniTask Exit(CancellationToken cancellationToken)
        {
            // Unity defers Destroy to the end of the frame, so the forwarded Exit still runs on a
            // live presenter; AddTo then disposes it once the object is gone.
            Destroy(gameObject);
            return Presenter.Exit(cancellationToken);
        }

        public void SetEnabled(bool isEnabled) => Presenter.SetEnabled(isEnabled);
        public void Focus(int focusIndex) => Presenter.Focus(focusIndex);
        public void Dispose() => Presenter.Dispose();
    }
}
