/*
 * Implements a menu view over its child components. Refresh collects the child UI elements,
 * enablables and menu items, and forwards each item's focus and click events as that item's index
 * through two subjects. Enter marks the view as entered, refreshes, applies the stored enabled
 * state and awaits every UI element's Enter. Before Enter, SetEnabled only records the state.
 * ChangeFocus tracks one focused item by index, with -1 meaning none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.UI;
using HeavisideCreations.UI.Menu;
using UnityEngine;
using UniRx;

namespace Fensalix.Test
{
    class MenuViewTest : MonoBehaviourEx, IMenuView, IMenuPointerInput
    {
        [SerializeField] private GameObject[] m_FocusTargets = null;
        private IUIElement[] m_UIElements = null;
        private IEnablable[] m_Enablables = null;
        private IMenuItem[] m_MenuItems = null;
        /// <summary>
        /// Awake ties both subjects to this component's lifetime, while the per-item subscriptions
        /// live separately in m_MenuItemDisposable.
        /// </summary>
        private Subject<int> m_MenuItemFocused = new Subject<int>();
        private Subject<int> m_MenuItemClicked = new Subject<int>();
        private CompositeDisposable m_MenuItemDisposable = null;
        private bool m_isEntered = false;
        private bool m_isInitialEnabled = true;
        /// <summary>
        /// -1 means no item is focused.
        /// </summary>
        private int m_FocusingIndex = -1;


        public IReadOnlyList<IMenuItemNode> Nodes => m_MenuItems;
        public IObservable<int> ItemFocused => m_MenuItemFocused;
        public IObservable<int> ItemClicked => m_MenuItemClicked;

        /// <summary>
        /// Refresh this component.
        /// </summary>
        /// <remarks>
        /// The refreshing process is needed when the properties of ChildUIElements of this instance are changed after the runtime starts.
        /// </remarks>
        public void Refresh()
        {
            // Earlier item subscriptions are disposed first, so a repeated Refresh does not
            // forward each event twice.
            m_MenuItemDisposable?.Dispose();
            m_MenuItemDisposable = new CompositeDisposable();

            // Check UIElements.
            m_UIElements = GetUIElements();

            // Check Enablables.
            m_Enablables = GetEnablables();

            // Check Items.
            m_MenuItems = GetMenuItems();

            for (var i = 0; i < m_MenuItems.Length; i++)
            {
                // The loop variable is copied so each closure reports its own item's index.
                var menuItemIndex = i;
                m_MenuItems[i].Focused.Subscribe(_ => m_MenuItemFocused.OnNext(menuItemIndex)).AddTo(m_MenuItemDisposable);
                m_MenuItems[i].Clicked.Subscribe(_ => m_MenuItemClicked.OnNext(menuItemIndex)).AddTo(m_MenuItemDisposable);
            }
        }

        /// <summary>
        /// Leaves out this component and any menu cursor, so Enter does not call back into this
        /// view or enter the cursor.
        /// </summary>
        private IUIElement[] GetUIElements() => GetComponentsInChildren<IUIElement>()
            .Where(component => component != (this as IUIElement))
            .Where(component => !(component is IMenuCursor))
            .ToArray();

        /// <summary>
        /// Leaves out this component, so SetEnabled only reaches children.
        /// </summary>
        private IEnablable[] GetEnablables() => GetComponentsInChildren<IEnablable>()
            .Where(component => component != (this as IEnablable))
            .ToArray();

        private IMenuItem[] GetMenuItems() => GetComponentsInChildren<IMenuItem>();

        private void Awake()
        {
            m_MenuItemFocused.AddTo(this);
            m_MenuItemClicked.AddTo(this);
        }

        private void OnDestroy()
        {
            if (m_MenuItemDisposable != null)
            {
                m_MenuItemDisposable.Dispose();
                m_MenuItemDisposable = null;
            }
        }


        public UniTask Enter(bool isInitialEnabled, System.Threading.CancellationToken cancellationToken = default)
        {
            m_isEntered = true;

            Refresh();

            // Applies the state recorded by calls to SetEnabled made before Enter, which is true
            // by default.
            SetEnabled(m_isInitialEnabled);

            if (m_UIElements.Length == 0) return UniTask.CompletedTask;

            // The linked token cancels the elements' Enter calls when either the caller's token
            // fires or this component is destroyed.
            var cts = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, CancellationTokenOnDestroy);
            return UniTask.WhenAll(m_UIElements.Select(element => element.Enter(cts.Token)));
        }

        /// <summary>
        /// Executes the process to exit.
        /// </summary>
        public UniTask Exit(System.Threading.CancellationToken cancellationToken = default)
        {
            // Only drops the item subscriptions, so focus and click events stop being forwarded;
            // the UI elements are not exited.
            if (m_MenuItemDisposable != null)
            {
                m_MenuItemDisposable.Dispose();
                m_MenuItemDisposable = null;
            }

            return UniTask.CompletedTask;
        }

        /// <summary>
        /// Sets the enabled state of the child elements.
        /// </summary>
        public void SetEnabled(bool isEnabled)
        {
            // Before Enter, the value is only stored for Enter to apply. After Enter, it goes to
            // every enablable found by the last Refresh.
            if (!m_isEntered)
            {
                m_isInitialEnabled = isEnabled;
                return;
            }

            foreach (var component in m_Enablables) component.SetEnabled(isEnabled);
        }

        /// <summary>
        /// Pauses this node.
        /// </summary>
        public void Pause()
        {
        }

        /// <summary>
        /// Resumes this node.
        /// </summary>
        public void Resume()
        {
        }

        /// <summary>
        /// Null while no item is focused.
        /// </summary>
        private IMenuItem FocusingItem => m_FocusingIndex < 0 ? null : m_MenuItems[m_FocusingIndex];

        public void ChangeFocus(int index)
        {
            // The old item is unfocused before the new one is focused, and an index outside -1 to
            // item count minus one throws. Passing the current index unfocuses that item and then
            // refocuses it.
            IFocusable targetItem = index == -1 ? null : m_MenuItems[index];

            (FocusingItem as IFocusable)?.SetFocusing(false);
            targetItem?.SetFocusing(true);
            m_FocusingIndex = index;
        }


        /// <summary>
        /// Never set after construction, so it stays false; Pause and Resume do nothing.
        /// </summary>
        public IReadOnlyReactiveProperty<bool> IsPausing { get; } = new ReactiveProperty<bool>(false);
        public HeavisideCreations.Sts.ISink Sink => null;
    }
}
