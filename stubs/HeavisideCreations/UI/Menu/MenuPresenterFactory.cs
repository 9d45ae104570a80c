// Stand-in for the HeavisideCreations framework's menu presenter (the framework is not available here).
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Input;
using HeavisideCreations.Sound;
using HeavisideCreations.Sts;
using UniRx;

namespace HeavisideCreations.UI.Menu;

public static class MenuPresenterFactory
{
    /// <summary>
    /// priority/subPriority order its inputtable among the others. Enter's args go to sink. pointerInput (or the
    /// view, when it is one) moves the focus and decides by pointer. Menu sounds play through IMenuSoundPlayer
    /// when one is registered.
    /// </summary>
    public static IMenuPresenter CreateMenuPresenter(int priority, int subPriority, IMenuView view, ISink sink, IMenuPointerInput pointerInput, MenuConfig config) =>
        new Presenter(priority, subPriority, view, sink, pointerInput, config ?? new MenuConfig());

    private sealed class Presenter : IMenuPresenter
    {
        private readonly IMenuView m_View;
        private readonly ISink m_Sink;
        private readonly IMenuPointerInput m_PointerInput;
        private readonly MenuConfig m_Config;
        private readonly IControllableInputtable m_Inputtable;
        private readonly ReactiveProperty<int> m_FocusingIndex = new(-1);
        private readonly Subject<int> m_Decided = new();
        private readonly Subject<Unit> m_Cancelled = new();
        private IDisposable m_PointerSubscription;

        public Presenter(int priority, int subPriority, IMenuView view, ISink sink, IMenuPointerInput pointerInput, MenuConfig config)
        {
            m_View = view;
            m_Sink = sink;
            m_PointerInput = pointerInput;
            m_Config = config;
            m_Inputtable = InputtableFactory.CreateInputtable(priority, subPriority, ProcessInput);
        }

        public IReadOnlyReactiveProperty<int> FocusingIndex => m_FocusingIndex;
        public IObservable<int> Decided => m_Decided;
        public IObservable<Unit> Cancelled => m_Cancelled;

        public UniTask Enter(int initialFocusIndex, bool isInitialEnabled, IReadOnlyDictionary<string, object> args,
                             CancellationToken cancellationToken)
        {
            if (args != null) m_Sink?.ReceiveArgs(args);
            var entering = m_View.Enter(isInitialEnabled, cancellationToken);
            m_PointerSubscription?.Dispose();
            var pointer = m_PointerInput ?? m_View as IMenuPointerInput;
            if (pointer != null)
            {
                m_PointerSubscription = new CompositeDisposable
                {
                    pointer.ItemFocused.Subscribe(index => { if (m_Inputtable.IsInputEnabled) Focus(index); }),
                    pointer.ItemClicked.Subscribe(index =>
                    {
                        if (!m_Inputtable.IsInputEnabled) return;
                        Focus(index);
                        Decide();
                    }),
                };
            }
            if (m_Config.IsPlayEnterSe) PlaySe(player => player.PlayEnterSe());
            Focus(initialFocusIndex);
            SetEnabled(isInitialEnabled);
            return entering;
        }

        public UniTask Exit(CancellationToken cancellationToken)
        {
            m_Inputtable.IsInputEnabled = false;
            m_PointerSubscription?.Dispose();
            return m_View.Exit(cancellationToken);
        }

        public void SetEnabled(bool isEnabled)
        {
            m_Inputtable.IsInputEnabled = isEnabled;
            m_View.SetEnabled(isEnabled);
        }

        /// <summary>An index past the last row focuses the last row; a negative one clears the focus.</summary>
        public void Focus(int focusIndex)
        {
            var count = m_View.Nodes?.Count ?? 0;
            focusIndex = focusIndex < 0 || count == 0 ? -1 : Math.Min(focusIndex, count - 1);
            m_View.ChangeFocus(focusIndex);
            m_FocusingIndex.Value = focusIndex;
        }

        private bool ProcessInput(IDeviceInput input, double deltaSeconds, double unscaledDeltaSeconds)
        {
            if (input.IsKeyTriggered(0) || input.IsKeyTriggered(1))
            {
                var count = m_View.Nodes.Count;
                if (count == 0) return true;
                var index = m_FocusingIndex.Value;
                Focus(input.IsKeyTriggered(0) ? (index <= 0 ? count - 1 : index - 1) : (index + 1) % count);
                PlaySe(player => player.PlayCursorSe());
                return true;
            }
            if (input.IsKeyTriggered(4)) return Decide();
            if (!input.IsKeyTriggered(5)) return false;
            PlaySe(player => player.PlayCancelSe());
            m_Cancelled.OnNext(Unit.Default);
            return true;
        }

        private bool Decide()
        {
            var index = m_FocusingIndex.Value;
            if (index < 0) return false;
            if (m_View.Nodes[index] is IMenuItem { IsDecidable: false })
            {
                PlaySe(player => player.PlayDeniedSe());
                return true;
            }
            PlaySe(player => player.PlayDecideSe());
            m_Decided.OnNext(index);
            return true;
        }

        private static void PlaySe(Action<IMenuSoundPlayer> play)
        {
            if (ServiceLocator.TryResolve(out IMenuSoundPlayer player)) play(player);
        }

        public void Dispose()
        {
            m_Inputtable.Dispose();
            m_PointerSubscription?.Dispose();
        }
    }
}
