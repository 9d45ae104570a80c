/*
 * Shared base for option sub-menus built from one select menu and a set of change menus. Awake
 * resolves the config manager and the select menu and hooks the select menu's reset request to a
 * yes/no confirmation. Enter subscribes to the select menu's decide event, enters it with no focus
 * and collects the change-menu presenters. Deciding a row disables the select menu and enables the
 * change menu at the same index. Exit clears the Enter subscriptions and calls FinalizeSubMenu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Fensalix.Config;
using Fensalix.UI.Dialog;
using HeavisideCreations;
using HeavisideCreations.Message;
using HeavisideCreations.UI.Menu;
using UniRx;
using UnityEngine;

namespace Fensalix.Option
{
    /// <summary>
    /// 設定メニューのプレゼンター
    /// </summary>
    internal abstract class OptionSubMenuPresenter : MonoBehaviourEx, IMenuPresenter, IDisposable
    {
        /// <summary>
        /// Object carrying the IMenuPresenter for the row list; it is read in Awake.
        /// </summary>
        [SerializeField]
        private GameObject m_SelectMenuObject;
        /// <summary>
        /// One object per row, in select-menu index order; SelectMenuDecided uses the row index
        /// directly on the presenters built from this array.
        /// </summary>
        [SerializeField]
        private GameObject[] m_ChangeMenuObjects;

        protected IMenuPresenter SelectMenuPresenter { get; private set; }
        protected IMenuPresenter[] ChangeMenuPresenters { get; private set; }
        protected IConfigManager ConfigManager { get; private set; }
        /// <summary>
        /// Subscriptions made on Enter; Exit disposes them, so entering again does not stack them.
        /// </summary>
        protected CompositeDisposable EnterDisposables { get; } = new CompositeDisposable();
        public IReadOnlyReactiveProperty<int> FocusingIndex => SelectMenuPresenter.FocusingIndex;
        /// <summary>
        /// The sub-menu itself never reports a decision; leaving it goes through Cancelled, which
        /// comes from the select menu.
        /// </summary>
        public IObservable<int> Decided => Observable.Never<int>();
        public IObservable<Unit> Cancelled => SelectMenuPresenter.Cancelled;
        public abstract IObservable<Unit> SaveGameTriggered { get; }
        protected abstract string ResetCategoryMid { get; }

        private void Awake()
        {
            ConfigManager = ServiceLocator.Resolve<IConfigManager>();
            SelectMenuPresenter = m_SelectMenuObject.GetComponent<IMenuPresenter>();
            // Tying EnterDisposables and the reset subscription to this component disposes them
            // when it is destroyed. The reset hook exists only if the select menu implements
            // IOptionSelectMenuPresenter.
            EnterDisposables.AddTo(this);
            (SelectMenuPresenter as IOptionSelectMenuPresenter)?.Reset.Subscribe(_ => OnReset()).AddTo(this);
        }

        public UniTask Enter(int initialFocusIndex, bool isInitialDisable = false, IReadOnlyDictionary<string, object> args = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // All arguments are ignored; the select menu always starts with no focus (-1), and the
            // call completes synchronously.
            InitializeSubMenu();
            return UniTask.CompletedTask;
        }

        protected virtual void InitializeSubMenu()
        {
            SelectMenuPresenter.Decided.Subscribe(SelectMenuDecided).AddTo(EnterDisposables);
            SelectMenuPresenter.Enter(-1);
            // ChangeMenuPresenters is rebuilt on every Enter, after the select menu is entered, so
            // subclass overrides that use it must call base first.
            ChangeMenuPresenters = m_ChangeMenuObjects.Select(obj => obj.GetComponent<IMenuPresenter>()).ToArray();
        }

        public UniTask Exit(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Clear disposes the current subscriptions but leaves the container usable for the
            // next Enter.
            EnterDisposables.Clear();
            FinalizeSubMenu();
            return UniTask.CompletedTask;
        }

        protected virtual void FinalizeSubMenu()
        {
        }

        protected virtual void SelectMenuDecided(int index)
        {
            SelectMenuPresenter.SetEnabled(false);
            // Indexes the change menu by row, so the number of change-menu objects must cover
            // every selectable row.
            ChangeMenuPresenters[index].SetEnabled(true);
        }

        public void SetEnabled(bool isEnabled)
        {
            SelectMenuPresenter.SetEnabled(isEnabled);
        }

        public void Focus(int focusIndex)
        {
            SelectMenuPresenter.Focus(focusIndex);
        }

        private void OnReset()
        {
            var messageManager = ServiceLocator.Resolve<IMessageManager>();
            var message = messageManager.Get("MID_OPTION_RESET_DIALOG");
            // The literal {\option_category} placeholder in the generic reset text is replaced
            // with the subclass's category text from ResetCategoryMid.
            message = message.Replace(@"{\option_category}", messageManager.Get(ResetCategoryMid));
            ServiceLocator.Resolve<IDialogManager>()
                .CreateChoiceDialog(message,
                new[] { messageManager.Get("MID_SYSTEM_YES"), messageManager.Get("MID_SYSTEM_NO") },
                DialogResult.NO).Subscribe(result =>
                {
                    // The dialog closes on either answer; only YES runs ResetImpl.
                    if (result == DialogResult.YES) ResetImpl();
                    ServiceLocator.Resolve<IDialogManager>().ExitDialog();
                }).AddTo(this);
        }

        protected virtual void ResetImpl()
        {
        }

        public void Dispose()
        {
        }
    }
}
