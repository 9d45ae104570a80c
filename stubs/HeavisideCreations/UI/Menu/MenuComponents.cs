// Stand-in for the HeavisideCreations framework's menu prefab components (the framework is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Message;
using HeavisideCreations.Sts;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HeavisideCreations.UI.Menu;

/// <summary>A menu presenter as a component, around MenuPresenterFactory's presenter; its object holds the IMenuView (and its ISink).</summary>
public sealed class MenuPresenter : MonoBehaviourEx, IMenuPresenter
{
    [SerializeField] private bool m_IsPlayEnterSe = true;

    private IMenuPresenter m_Presenter;

    private IMenuPresenter Presenter
    {
        get
        {
            if (m_Presenter != null) return m_Presenter;
            var view = GetComponent<IMenuView>();
            return m_Presenter = MenuPresenterFactory.CreateMenuPresenter(10, 10, view, view as ISink, null,
                                                                          new MenuConfig { IsPlayEnterSe = m_IsPlayEnterSe }).AddTo(this);
        }
    }

    public IReadOnlyReactiveProperty<int> FocusingIndex => Presenter.FocusingIndex;
    public IObservable<int> Decided => Presenter.Decided;
    public IObservable<Unit> Cancelled => Presenter.Cancelled;

    public UniTask Enter(int initialFocusIndex, bool isInitialEnabled, IReadOnlyDictionary<string, object> args,
                         CancellationToken cancellationToken) =>
        Presenter.Enter(initialFocusIndex, isInitialEnabled, args, cancellationToken);

    public UniTask Exit(CancellationToken cancellationToken) => Presenter.Exit(cancellationToken);
    public void SetEnabled(bool isEnabled) => Presenter.SetEnabled(isEnabled);
    public void Focus(int focusIndex) => Presenter.Focus(focusIndex);
    public void Dispose() => Presenter.Dispose();
}

/// <summary>
/// A vertical list of its child IMenuItems. As a sink it reads "MenuItemList" rows with "IsEnabled"; a disabled
/// row is marked disabled and left out of the focusable rows.
/// </summary>
public sealed class ListMenuView : MonoBehaviourEx, IMenuView, ISink, IMenuPointerInput
{
    private bool[] m_EnabledRows;
    private IControllableMenuView m_View;

    private IControllableMenuView View => m_View ??= CreateView();

    public IReadOnlyList<IMenuItemNode> Nodes => View.Nodes;
    public IObservable<int> ItemFocused => View.ItemFocused;
    public IObservable<int> ItemClicked => View.ItemClicked;

    public void ReceiveArgs(IReadOnlyDictionary<string, object> args)
    {
        var rows = args.TryGetValue("MenuItemList", out var list) ? list as IReadOnlyList<IReadOnlyDictionary<string, object>> : null;
        m_EnabledRows = rows?.Select(row => !row.TryGetValue("IsEnabled", out var value) || value is not false).ToArray();
    }

    public void ChangeFocus(int index) => View.ChangeFocus(index);
    public void SetEnabled(bool isEnabled) => View.SetEnabled(isEnabled);

    public UniTask Enter(bool isInitialEnabled, CancellationToken cancellationToken)
    {
        m_View = CreateView();
        return m_View.Enter(isInitialEnabled, cancellationToken);
    }

    public UniTask Exit(CancellationToken cancellationToken) => View.Exit(cancellationToken);

    private IControllableMenuView CreateView()
    {
        var rows = GetComponentsInChildren<IMenuItem>();
        var items = new List<IMenuItem>();
        for (var i = 0; i < rows.Length; i++)
        {
            var isEnabled = m_EnabledRows == null || i >= m_EnabledRows.Length || m_EnabledRows[i];
            ((Component)rows[i]).GetComponent<IEnablable>()?.SetEnabled(isEnabled);
            if (isEnabled) items.Add(rows[i]);
        }
        return MenuViewFactory.CreateMenuView(items.ToArray(), MenuViewUtil.GetCursors(this));
    }
}

/// <summary>
/// A row showing its label (m_Label, else the Text in its children): focused "> Label", otherwise "  Label";
/// a disabled row is grey and ends with " (-)". With m_MessageId the label is that message.
/// </summary>
public sealed class MenuItem : MonoBehaviourEx, IMenuItem, IEnablable, IPointerClickHandler, IPointerEnterHandler
{
    [SerializeField] private Text m_Label;
    [SerializeField] private string m_MessageId;

    private readonly Subject<Unit> m_Focused = new();
    private readonly Subject<Unit> m_Clicked = new();
    private string m_Text;
    private Color m_Color;
    private bool m_isFocusing, m_isEnabled = true;

    public bool IsDecidable => m_isEnabled;
    public IObservable<Unit> Focused => m_Focused;
    public IObservable<Unit> Clicked => m_Clicked;

    public void SetFocusing(bool isFocusing)
    {
        m_isFocusing = isFocusing;
        Refresh();
    }

    public void SetEnabled(bool isEnabled)
    {
        m_isEnabled = isEnabled;
        Refresh();
    }

    public void OnPointerEnter(PointerEventData eventData) => m_Focused.OnNext(Unit.Default);
    public void OnPointerClick(PointerEventData eventData) => m_Clicked.OnNext(Unit.Default);

    private void Refresh()
    {
        if (m_Text == null)
        {
            if (m_Label == null) m_Label = GetComponentInChildren<Text>(true);
            m_Text = m_Label.text;
            m_Color = m_Label.color;
        }
        var text = !string.IsNullOrEmpty(m_MessageId) && ServiceLocator.TryResolve(out IMessageManager messages) ? messages.Get(m_MessageId) : m_Text;
        m_Label.text = (m_isFocusing ? "> " : "  ") + text + (m_isEnabled ? "" : " (-)");
        m_Label.color = m_isEnabled ? m_Color : new Color(0.5f, 0.5f, 0.5f);
    }
}
