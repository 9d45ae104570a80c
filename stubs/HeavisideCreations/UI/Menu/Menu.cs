// Stand-in for the HeavisideCreations framework's menu contracts and factories (the framework is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;

namespace HeavisideCreations.UI.Menu;

public interface IMenuItemNode { }

public interface IMenuItem : IMenuItemNode, IFocusable
{
    /// <summary>False for a row that refuses decide (the denied sound plays).</summary>
    bool IsDecidable { get; }

    /// <summary>Pointer entered the row.</summary>
    IObservable<Unit> Focused { get; }

    /// <summary>Pointer clicked the row.</summary>
    IObservable<Unit> Clicked { get; }
}

public interface IMenuCursor
{
    /// <summary>Moves to the row, or hides for null.</summary>
    void SetTarget(IMenuItem item);
}

/// <summary>Row indexes the pointer focused or clicked.</summary>
public interface IMenuPointerInput
{
    IObservable<int> ItemFocused { get; }
    IObservable<int> ItemClicked { get; }
}

public interface IMenuView
{
    /// <summary>The rows that can be focused; focus indexes count these.</summary>
    IReadOnlyList<IMenuItemNode> Nodes { get; }

    /// <summary>Focuses the row; -1 clears the focus.</summary>
    void ChangeFocus(int index);

    void SetEnabled(bool isEnabled);
    UniTask Enter(bool isInitialEnabled, CancellationToken cancellationToken = default);
    UniTask Exit(CancellationToken cancellationToken = default);
}

public interface IControllableMenuView : IMenuView, IMenuPointerInput { }

/// <summary>
/// A menu driven by the logical keys: up/down move the focus (wrapping), decide emits Decided with the focused
/// row index, cancel emits Cancelled. FocusingIndex is -1 while nothing is focused.
/// </summary>
public interface IMenuPresenter : IDisposable
{
    IReadOnlyReactiveProperty<int> FocusingIndex { get; }
    IObservable<int> Decided { get; }
    IObservable<Unit> Cancelled { get; }

    /// <summary>Hands args to the view's sink, enters the view, focuses initialFocusIndex and enables input if isInitialEnabled.</summary>
    UniTask Enter(int initialFocusIndex, bool isInitialEnabled = true, IReadOnlyDictionary<string, object> args = null, CancellationToken cancellationToken = default);

    UniTask Exit(CancellationToken cancellationToken = default);
    void SetEnabled(bool isEnabled);
    void Focus(int focusIndex);
}

public sealed class MenuConfig
{
    /// <summary>Whether Enter plays IMenuSoundPlayer.PlayEnterSe.</summary>
    public bool IsPlayEnterSe { get; set; } = true;
}

public static class MenuArgsFactory
{
    /// <summary>{"MenuItemList": one {key: value} per row}, the args a list menu view's sink reads.</summary>
    public static Dictionary<string, object> CreateListMenuArgs<T>(string key, T[] values) => new()
    {
        ["MenuItemList"] = values.Select(value => (IReadOnlyDictionary<string, object>)new Dictionary<string, object> { [key] = value }).ToArray(),
    };
}

public static class MenuViewUtil
{
    public static IMenuCursor[] GetCursors(Component owner) => owner.GetComponentsInChildren<IMenuCursor>(true);
}

public static class MenuViewFactory
{
    /// <summary>A view over the rows: focus marks one row and moves the cursors to it; disabling hides the cursors.</summary>
    public static IControllableMenuView CreateMenuView(IMenuItem[] items, IMenuCursor[] cursors) => new ListView(items, cursors);

    private sealed class ListView : IControllableMenuView
    {
        private readonly IMenuItem[] m_Items;
        private readonly IMenuCursor[] m_Cursors;
        private int m_FocusingIndex = -1;
        private bool m_isEnabled = true;

        public ListView(IMenuItem[] items, IMenuCursor[] cursors)
        {
            m_Items = items;
            m_Cursors = cursors ?? Array.Empty<IMenuCursor>();
        }

        public IReadOnlyList<IMenuItemNode> Nodes => m_Items;
        public IObservable<int> ItemFocused => System.Reactive.Linq.Observable.Merge(m_Items.Select((item, i) => item.Focused.Select(_ => i)));
        public IObservable<int> ItemClicked => System.Reactive.Linq.Observable.Merge(m_Items.Select((item, i) => item.Clicked.Select(_ => i)));

        public void ChangeFocus(int index)
        {
            if (m_FocusingIndex >= 0 && m_FocusingIndex < m_Items.Length) m_Items[m_FocusingIndex].SetFocusing(false);
            m_FocusingIndex = index;
            if (index >= 0) m_Items[index].SetFocusing(true);
            UpdateCursors();
        }

        public void SetEnabled(bool isEnabled)
        {
            m_isEnabled = isEnabled;
            UpdateCursors();
        }

        private void UpdateCursors()
        {
            foreach (var cursor in m_Cursors) cursor.SetTarget(m_isEnabled && m_FocusingIndex >= 0 ? m_Items[m_FocusingIndex] : null);
        }

        public UniTask Enter(bool isInitialEnabled, CancellationToken cancellationToken)
        {
            foreach (var item in m_Items) item.SetFocusing(false);
            m_FocusingIndex = -1;
            SetEnabled(isInitialEnabled);
            return UniTask.CompletedTask;
        }

        public UniTask Exit(CancellationToken cancellationToken)
        {
            ChangeFocus(-1);
            return UniTask.CompletedTask;
        }
    }
}
