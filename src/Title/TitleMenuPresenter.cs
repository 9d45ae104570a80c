/*
 * Title-screen menu. It wraps a generic menu presenter built from the title view and passes focus,
 * enable and event calls straight through to it. Enter chooses the item layout from whether any
 * save slot has data and records which item type each selectable index stands for. OnDecided uses
 * that record to start a new game, continue from the latest save, open the smartphone in load
 * mode, show options or credits, or confirm quitting. The key-help bar is hidden while sub-menus
 * are open and shown again when they close. Every subscription and sub-menu is gathered in
 * m_Disposables, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Scene;
using HeavisideCreations.Sound;
using HeavisideCreations.UI;
using HeavisideCreations.UI.KeyHelp;
using HeavisideCreations.UI.Menu;
using UniRx;
using UnityEngine;
using Fensalix.Asset;
using Fensalix.Option;
using Fensalix.SmartPhone;
using Fensalix.UI.Dialog;
using Fensalix.UserData;
using IMessageManager = HeavisideCreations.Message.IMessageManager;
using DialogResult = Fensalix.UI.Dialog.DialogResult;

namespace Fensalix.Title
{
    /// <summary>
    /// タイトルメニュー
    /// </summary>
    internal sealed class TitleMenuPresenter : IMenuPresenter
    {
        /// <summary>メニュー項目</summary>
        private enum MenuItemType
        {
            /// <summary>
            /// Only used to dispatch decisions; the index the menu reports is mapped to a value
            /// through m_MenuItemTypes.
            /// </summary>
            NewGame,
            LoadGame,
            Continue,
            Option,
            Credit,
            Exit
        }

        private IMenuPresenter m_MenuPresenter;
        /// <summary>
        /// Set in Enter. Entry n is the nth enabled item, because the view keeps only enabled
        /// items, so a Decided index counts enabled items only.
        /// </summary>
        private MenuItemType[] m_MenuItemTypes;

        private readonly IUserDataManager m_UserDataManager;
        private readonly IKeyHelpListView m_KeyHelpListView;
        private readonly Transform m_MenuParent;

        /// <summary>
        /// Its token is handed to the option menu, and disposing m_Disposables disposes it along
        /// with everything else.
        /// </summary>
        private readonly CancellationDisposable m_CancellationDisposable;
        private readonly CompositeDisposable m_Disposables = new();

        public IReadOnlyReactiveProperty<int> FocusingIndex => m_MenuPresenter.FocusingIndex;
        public IObservable<int> Decided => m_MenuPresenter.Decided;
        public IObservable<Unit> Cancelled => m_MenuPresenter.Cancelled;

        /// <inheritdoc/>
        public void Focus(int focusIndex)
        {
            m_MenuPresenter.Focus(focusIndex);
        }

        /// <inheritdoc/>
        public void SetEnabled(bool isEnabled)
        {
            m_MenuPresenter.SetEnabled(isEnabled);
        }


        /// <summary>
        /// TitleMenuPresenterを初期化する
        /// </summary>
        public TitleMenuPresenter(IUserDataManager userDataManager, ITitleMenuView menuView, IKeyHelpListView keyHelpListView, Transform menuParent)
        {
            // Created first so the option menu always has a token to use.
            m_CancellationDisposable = new CancellationDisposable().AddTo(m_Disposables);
            m_UserDataManager = userDataManager;
            m_KeyHelpListView = keyHelpListView;
            m_MenuParent = menuParent;

            // The same view object is passed as both view arguments, and the config sets
            // IsPlayEnterSe to false.
            m_MenuPresenter = MenuPresenterFactory
                .CreateMenuPresenter(
                    10,
                    10,
                    menuView,
                    menuView,
                    null,
                    new MenuConfig { IsPlayEnterSe = false }
                )
                .AddTo(m_Disposables);
            // Decided indices go to OnDecided, which needs Enter to have filled m_MenuItemTypes
            // first.
            m_MenuPresenter.Decided.Subscribe(OnDecided).AddTo(m_Disposables);

            // The key help is shown as soon as the presenter is built, before Enter.
            ShowInstruction();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            m_Disposables.Dispose();
        }

        /// <inheritdoc/>
        public UniTask Enter(
            int initialFocusIndex,
            bool isInitialEnabled = true,
            IReadOnlyDictionary<string, object> args = null,
            CancellationToken cancellationToken = default
        )
        {
            Dictionary<string, object> menuArgs = null;
            // Both layouts pass six flags in the with-data order: Continue, NewGame, LoadGame,
            // Option, Credit, Exit. Without data, positions 0 and 2 (Continue and LoadGame) are
            // turned off, so the four enabled items map to NewGame, Option, Credit and Exit. A
            // Decided index of 1 therefore means Option.
            if (!m_UserDataManager.HasNonEmptySlot())
            {
                // データがない場合
                menuArgs = MenuArgsFactory.CreateListMenuArgs("IsEnabled", new bool[] { false, true, false, true, true, true });
                m_MenuItemTypes = new MenuItemType[]
                {
                    MenuItemType.NewGame,
                    MenuItemType.Option,
                    MenuItemType.Credit,
                    MenuItemType.Exit,
                };
            }
            else
            {
                // データがある場合
                menuArgs = MenuArgsFactory.CreateListMenuArgs("IsEnabled", new bool[] { true, true, true, true, true, true });
                m_MenuItemTypes = new MenuItemType[]
                {
                    MenuItemType.Continue,
                    MenuItemType.NewGame,
                    MenuItemType.LoadGame,
                    MenuItemType.Option,
                    MenuItemType.Credit,
                    MenuItemType.Exit,
                };
            }

            // 実際にメニューに値を送っているところ
            return m_MenuPresenter.Enter(initialFocusIndex, isInitialEnabled, menuArgs, cancellationToken);
        }

        public UniTask Exit(CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// メニュー項目が選択された
        /// </summary>
        private void OnDecided(int index)
        {
            // index must fall within the array Enter built for the current layout.
            switch (m_MenuItemTypes[index])
            {
                case MenuItemType.NewGame:
                    var soundPlayer = ServiceLocator.Resolve<ISoundPlayer>();
                    // Starts a 2-second BGM fade before the scene change; a new game passes no
                    // user data.
                    soundPlayer.StopBgm(2f);
                    ServiceLocator.Resolve<ISceneManager>().ChangeSceneAsync("Main", new MainArgs() { Mode = MainArgs.ModeType.Main }).Forget();
                    break;

                case MenuItemType.Continue:
                    soundPlayer = ServiceLocator.Resolve<ISoundPlayer>();
                    soundPlayer.StopBgm(2f);

                    // m_UserDataManager は、ゲームデータと保存スロットを一元管理するクラス
                    var metaData = m_UserDataManager.GetLatestMetaData();
                    // Continue loads whichever slot the latest metadata points to and marks the
                    // scene change as coming from the title.
                    var userData = m_UserDataManager.LoadUserData(metaData.SaveSlotIndex);
                    ServiceLocator.Resolve<ISceneManager>().ChangeSceneAsync(
                        "Main",
                        new MainArgs() { Mode = MainArgs.ModeType.Main, UserData = userData, ComesFromTitle = true }
                    ).Forget();
                    break;
                case MenuItemType.LoadGame:
                    // Loading goes through the smartphone menu, whose Load handler does the scene
                    // change.
                    OpenSmartPhone(SmartPhoneOpenMode.Load);
                    break;
                case MenuItemType.Option:
                    // The title menu is disabled and the key help hidden while options are open;
                    // both are restored on ExitFinished.
                    m_MenuPresenter.SetEnabled(false);
                    m_KeyHelpListView.Hide();
                    // A new option menu is created and added to m_Disposables on every pick.
                    var optionMenu = new OptionMenuFactory().OpenOptionMenu().AddTo(m_Disposables);
                    optionMenu.ExitFinished
                        .Subscribe(_ =>
                        {
                            ShowInstruction();
                            m_MenuPresenter.SetEnabled(true);
                        })
                        .AddTo(m_Disposables);
                    // The token is the presenter's own, so the option menu's Enter is cancelled
                    // when the presenter is disposed.
                    optionMenu.Enter(m_CancellationDisposable.Token).Forget();
                    break;
                case MenuItemType.Credit:
                    // The credit screen is instantiated under m_MenuParent, and either cancelling
                    // or deciding closes it.
                    var creditMenu = ServiceLocator.Resolve<IAssetCache>().InstantiateMenu("Credit", m_MenuParent);
                    creditMenu.Cancelled.Subscribe(_ => creditMenu.Exit()).AddTo(m_Disposables);
                    creditMenu.Decided.Subscribe(_ => creditMenu.Exit()).AddTo(m_Disposables);
                    creditMenu.Enter(default);
                    break;
                case MenuItemType.Exit:
                    var messageManager = ServiceLocator.Resolve<IMessageManager>();
                    {
                        var dialog = ServiceLocator.Resolve<IDialogManager>();
                        // The confirmation offers Yes and No, with No as the default choice.
                        var choiceResult = dialog.CreateChoiceDialog
                        (
                            messageManager.Get("MID_DIALOG_EXIT_TEXT"),
                            new string[] { messageManager.Get("MID_SYSTEM_YES"), messageManager.Get("MID_SYSTEM_NO") },
                            DialogResult.NO
                        );

                        choiceResult.Subscribe(result =>
                        {
                            // Yes quits the application and No closes the dialog; any other result
                            // does nothing here.
                            switch (result)
                            {
                                case DialogResult.YES:
                                    Application.Quit();
                                    break;
                                case DialogResult.NO:
                                    dialog.ExitDialog();
                                    break;
                            }
                        }
                        ).AddTo(m_Disposables);

                        break;
                    }
            }
        }

        /// <summary>
        /// スマートフォンメニューを開く
        /// </summary>
        /// <param name="mode">開くときのモード（ロード/セーブ）</param>
        private ISmartPhoneMenuPresenter OpenSmartPhone(SmartPhoneOpenMode mode)
        {
            // Hidden while the smartphone is open; its Cancelled stream shows it again.
            m_KeyHelpListView.Hide();

            // Opened with no user data and no message log, in single mode, flagged as the title
            // scene and allowed to close.
            var args = SmartPhoneUtil.CreateArgs(null, null, mode, true, true, false);
            // No clock is passed, so nothing is paused while the smartphone is open.
            var presenter = SmartPhoneUtil.OpenSmartPhone(args).AddTo(m_Disposables);
            presenter.Cancelled
                .Subscribe(_ => ShowInstruction())
                .AddTo(m_Disposables);

            return presenter;
        }

        private void ShowInstruction()
        {
            // The two help entries shown under the title menu, for selecting and for deciding.
            m_KeyHelpListView.ShowKeyHelpList(new IKeyHelpViewModel[]
            {
                KeyHelpViewModelFactory.Create("MID_HELP_MENU_SELECT", new[] { 0, 1 }),
                KeyHelpViewModelFactory.Create("MID_HELP_MENU_DECIDE", new[] { 4 }),
            });
        }
    }
}
