/*
 * Wraps a generic menu presenter, built lazily from the IMenuView on the same object, and adds a
 * separate input handler that turns the north key into Reset notifications. Entering, exiting and
 * SetEnabled also switch the reset handler's input flag, so reset input follows the list's enabled
 * state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Input;
using HeavisideCreations.Sts;
using HeavisideCreations.UI.Menu;
using UniRx;

namespace Fensalix.Option
{
    /// <summary>設定メニューの項目一覧 (同じオブジェクトのIMenuView)。北ボタンでリセットを通知する</summary>
    internal sealed class OptionSelectMenuPresenter : MonoBehaviourEx, IOptionSelectMenuPresenter
    {
        /// <summary>
        /// Passed to IsKeyTriggered; the reset check reacts to this key type alone.
        /// </summary>
        private const int c_NorthKeyType = 7;

        private readonly Subject<Unit> m_Reset = new Subject<Unit>();
        private IMenuPresenter m_Presenter;
        private IControllableInputtable m_ResetInputtable;

        /// <summary>
        /// Creates both the presenter and the reset handler on first access, so m_ResetInputtable
        /// stays null until something reads Presenter; Enter and SetEnabled touch Presenter before
        /// the handler for that reason.
        /// </summary>
        private IMenuPresenter Presenter
        {
            get
            {
                if (m_Presenter != null) return m_Presenter;
                var view = GetComponent<IMenuView>();
                // The view doubles as the sink when it implements ISink; otherwise null is passed.
                m_Presenter = MenuPresenterFactory.CreateMenuPresenter(10, 10, view, view as ISink, null, null).AddTo(this);
                // Made after the menu, so it is asked first and takes only the north key.
                m_ResetInputtable = InputtableFactory.CreateInputtable(10, 10, (input, deltaSeconds, unscaledDeltaSeconds) =>
                {
                    if (!input.IsKeyTriggered(c_NorthKeyType)) return false;
                    m_Reset.OnNext(Unit.Default);
                    return true;
                }).AddTo(this);
                return m_Presenter;
            }
        }

        public IObservable<Unit> Reset => m_Reset;
        public IReadOnlyReactiveProperty<int> FocusingIndex => Presenter.FocusingIndex;
        public IObservable<int> Decided => Presenter.Decided;
        public IObservable<Unit> Cancelled => Presenter.Cancelled;

        public UniTask Enter(int initialFocusIndex, bool isInitialEnabled, IReadOnlyDictionary<string, object> args, CancellationToken cancellationToken)
        {
            var entering = Presenter.Enter(initialFocusIndex, isInitialEnabled, args, cancellationToken);
            m_ResetInputtable.IsInputEnabled = isInitialEnabled;
            return entering;
        }

        public UniTask Exit(CancellationToken cancellationToken)
        {
            m_ResetInputtable.IsInputEnabled = false;
            return Presenter.Exit(cancellationToken);
        }

        public void SetEnabled(bool isEnabled)
        {
            Presenter.SetEnabled(isEnabled);
            m_ResetInputtable.IsInputEnabled = isEnabled;
        }

        public void Focus(int focusIndex) => Presenter.Focus(focusIndex);

        /// <summary>
        /// Uses the fields rather than Presenter, so disposing never creates objects only to
        /// dispose of them.
        /// </summary>
        public void Dispose()
        {
            m_Presenter?.Dispose();
            m_ResetInputtable?.Dispose();
        }
    }
}
