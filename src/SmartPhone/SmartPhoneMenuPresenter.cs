/*
 * Runs the smartphone menu as at most two pages under one phone object: the hub and the screen
 * opened from it, or a single screen in Load and RecollectionSelect mode. Enter loads the phone
 * asset, turns on an input blocker at the phone's priority and opens the first page. Each page's
 * decides and cancels go to this class, which emits them on its own save, load, recollection and
 * cancel subjects instead of the generic Decided stream. Choosing a hub row exits the hub and
 * opens that row's screen; cancelling the screen disposes it and re-enters the hub on the same
 * row. The option row instead opens the option menu over the hub, disabling the hub and blocker
 * until it exits. Exit and Dispose release the blocker, the pages and the phone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Fensalix.Glossary.Model;
using Fensalix.Recollection.Controller;
using Fensalix.Recollection.Model;
using Fensalix.UserData;
using Fensalix.UserData.Model;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Input;
using HeavisideCreations.UI.Menu;
using UniRx;
using UnityEngine;
using IMessageManager = HeavisideCreations.Message.IMessageManager;

namespace Fensalix.SmartPhone
{
    /// <summary>
    /// スマートフォンメニュー。Normal はハブから各画面を開き、Load と RecollectionSelect はその画面だけを開く。
    /// Cancel on a screen opened from the hub goes back to the hub; on the first screen it emits Cancelled
    /// unless closing is prohibited. While open, input below the phone (talk, title menu) gets nothing.
    /// </summary>
    internal sealed class SmartPhoneMenuPresenter : ISmartPhoneMenuPresenter
    {
        /// <summary>スマートフォンの画面の入力優先度 (above the pauser and the game's menus)</summary>
        public const int c_Priority = 30;
        /// <summary>
        /// Hub row indices; rows 2 to 4 (coffee log, glossary, coffee skill) are picked out by
        /// number in ListRows.
        /// </summary>
        private const int c_SaveIndex = 0, c_LoadIndex = 1, c_MessageLogIndex = 5, c_OptionIndex = 6;
        /// <summary>ハブの項目 (also the titles of the screens they open, in the same order)</summary>
        private static readonly string[] s_HubItems =
        {
            "MID_SMARTPHONE_SAVE", "MID_SMARTPHONE_LOAD", "MID_SMARTPHONE_COFFEE_LOG", "MID_SMARTPHONE_GLOSSARY",
            "MID_SMARTPHONE_COFFEE_SKILL", "MID_SMARTPHONE_MESSAGE_LOG", "MID_SMARTPHONE_OPTION",
        };
        /// <summary>
        /// Prefab names under Menu/SmartPhone/, indexed by hub row; the option row has no entry
        /// because it opens the separate option menu.
        /// </summary>
        private static readonly string[] s_Screens = { "SaveMenu", "LoadMenu", "CoffeeLog", "Glossary", "CoffeeSkill", "MessageLog" };

        /// <summary>開いている画面</summary>
        private sealed class Page
        {
            /// <summary>
            /// The instantiated screen prefab; disposing it releases the screen.
            /// </summary>
            public IDisposableAsset<GameObject> Asset;
            public IMenuPresenter Presenter;

            /// <summary>
            /// Looked up from the prefab's root on each access rather than cached.
            /// </summary>
            public SmartPhoneListView View => Asset.Asset.GetComponent<SmartPhoneListView>();

            /// <summary>
            /// The presenter is disposed before the asset it was built on; it is null-checked
            /// because the page exists before its presenter is created.
            /// </summary>
            public void Dispose()
            {
                Presenter?.Dispose();
                Asset.Dispose();
            }
        }

        private readonly SmartPhoneMenuArgs m_Args;
        /// <summary>
        /// A writable copy of the slot list, so SetUserMetaData can replace a slot after a save
        /// without touching the caller's list.
        /// </summary>
        private readonly IUserMetaData[] m_MetaData;
        private readonly IMessageManager m_Messages = ServiceLocator.Resolve<IMessageManager>();
        /// <summary>
        /// Subjects behind the public streams: save and load carry a slot index, recollection the
        /// chosen master.
        /// </summary>
        private readonly Subject<int> m_SaveDecided = new Subject<int>();
        private readonly Subject<int> m_LoadDecided = new Subject<int>();
        private readonly Subject<IRecollectionMaster> m_RecollectionDecided = new Subject<IRecollectionMaster>();
        private readonly Subject<Unit> m_Cancelled = new Subject<Unit>();
        /// <summary>
        /// Its handler returns true for every input, so while enabled at c_Priority it takes all
        /// input before lower-priority handlers such as the talk state; it is switched off while
        /// the option menu runs.
        /// </summary>
        private readonly IControllableInputtable m_Blocker = InputtableFactory.CreateInputtable(c_Priority, 0, (input, delta, unscaledDelta) => true);
        /// <summary>
        /// Holds the option menu and its subscriptions until Dispose.
        /// </summary>
        private readonly CompositeDisposable m_Disposables = new CompositeDisposable();
        private IDisposableAsset<GameObject> m_Phone;
        /// <summary>
        /// m_Top is the page that SetEnabled, Focus and FocusingIndex reach; m_Hub stays null in
        /// Load and RecollectionSelect mode, and while a screen is open over the hub both are set.
        /// </summary>
        private Page m_Hub, m_Top;
        /// <summary>The hub row of the open screen (the mode's screen when there is no hub).</summary>
        private int m_ScreenIndex;

        public SmartPhoneMenuPresenter(SmartPhoneMenuArgs args)
        {
            m_Args = args;
            // ToArray runs here, so SaveSlotMetaDataList must be non-null when the presenter is
            // created.
            m_MetaData = args.SaveSlotMetaDataList.ToArray();
        }

        public IObservable<int> SaveDecided => m_SaveDecided;
        public IObservable<int> LoadDecided => m_LoadDecided;
        public IObservable<IRecollectionMaster> RecollectionDecided => m_RecollectionDecided;
        public IObservable<Unit> Cancelled => m_Cancelled;
        /// <summary>The phone decides through its own streams; a row decide is not passed on.</summary>
        public IObservable<int> Decided => Observable.Never<int>();
        /// <summary>
        /// m_Top is null before Enter and after Exit, so this is only readable while a page is
        /// open.
        /// </summary>
        public IReadOnlyReactiveProperty<int> FocusingIndex => m_Top.Presenter.FocusingIndex;

        public async UniTask Enter(int initialFocusIndex, bool isInitialEnabled, IReadOnlyDictionary<string, object> args,
                                   CancellationToken cancellationToken)
        {
            // The phone has no parent; every page is instantiated under its transform.
            m_Phone = await ServiceLocator.Resolve<IAssetLoader>().InstantiateAsync("Menu/SmartPhoneMenu", null, false, cancellationToken);
            // From here until Exit or Dispose, lower inputs receive nothing.
            m_Blocker.IsInputEnabled = true;
            if (m_Args.OpenMode == SmartPhoneOpenMode.RecollectionSelect)
            {
                // masters is in row order, so a decided row maps straight to masters[row].
                var masters = RecollectionSelectMenuFactory.GetSelectableRecollections(m_Args.RecollectionMasters, m_Args.UserData.RecollectionProgressCollection);
                // FindIndex returns -1 when no initial recollection is given or it is not
                // selectable, and then the caller's focus is used; e.g. a master with Id 12 at
                // position 3 starts the focus on row 3.
                int initial = Array.FindIndex(masters, master => master.Id == m_Args.InitialSelectedRecollection?.Id);
                await OpenPage("RecollectionSelect", view => RecollectionSelectMenuFactory.CreateRecollectionSelectMenuPresenter(
                                   m_Args.RecollectionMasters, m_Args.UserData.ModifiableRecollectionProgressCollection, view),
                               initial < 0 ? initialFocusIndex : initial, isInitialEnabled, index => m_RecollectionDecided.OnNext(masters[index]), cancellationToken);
            }
            else if (m_Args.OpenMode == SmartPhoneOpenMode.Load)
            {
                // Load mode opens only the load screen, so m_Hub stays null and a cancel there
                // goes to Cancelled.
                await OpenScreen(c_LoadIndex, initialFocusIndex, isInitialEnabled, cancellationToken);
            }
            else
            {
                // Hub rows are the localized s_HubItems, so row i is hub index i.
                m_Hub = await OpenPage("HubMenu", view => CreatePresenter(view, s_HubItems.Select(m_Messages.Get).ToArray()),
                                       initialFocusIndex, isInitialEnabled, HubDecided, cancellationToken);
            }
        }

        public async UniTask Exit(CancellationToken cancellationToken)
        {
            // The blocker is released before the top page exits, so lower inputs resume at once.
            m_Blocker.Dispose();
            // Only the top page runs its exit; a hub covered by a screen was already exited and is
            // just disposed in Close.
            if (m_Top != null) { await m_Top.Presenter.Exit(cancellationToken); }
            Close();
        }

        public void SetEnabled(bool isEnabled) => m_Top?.Presenter.SetEnabled(isEnabled);

        public void Focus(int focusIndex) => m_Top?.Presenter.Focus(focusIndex);

        /// <summary>Shows the slot's new meta data on the save screen, keeping the focus on that slot.</summary>
        public void SetUserMetaData(IUserMetaData metaData)
        {
            // SaveSlotIndex must lie within the slot list.
            m_MetaData[metaData.SaveSlotIndex] = metaData;
            // Refreshes only when the save screen itself is on top; after cancelling back to the
            // hub m_ScreenIndex still says save, so the hub check is needed.
            if (m_ScreenIndex == c_SaveIndex && m_Top != null && m_Top != m_Hub)
            {
                // The save screen leaves out slot 0, so slot n is row n - 1; e.g. saving to slot 3
                // rebuilds the rows and focuses row 2.
                m_Top.View.SetRows(SlotRows(1));
                m_Top.Presenter.Focus(metaData.SaveSlotIndex - 1);
            }
        }

        public void Dispose()
        {
            m_Blocker.Dispose();
            Close();
            m_Disposables.Dispose();
        }

        private void Close()
        {
            // Top page first, then the hub, then the phone the pages are parented to.
            m_Top?.Dispose();
            m_Hub?.Dispose();
            m_Phone?.Dispose();
            // Cleared so later SetEnabled and Focus calls do nothing.
            m_Top = m_Hub = null;
        }

        private async UniTask<Page> OpenPage(string name, Func<SmartPhoneListView, IMenuPresenter> createPresenter, int focusIndex,
                                             bool isEnabled, Action<int> decided, CancellationToken cancellationToken)
        {
            // The page prefab is found by name, e.g. HubMenu or LoadMenu, and placed under the
            // phone.
            var page = new Page
            {
                Asset = await ServiceLocator.Resolve<IAssetLoader>().InstantiateAsync("Menu/SmartPhone/" + name, m_Phone.Asset.transform, false, cancellationToken),
            };
            // The factory gets the new view, fills its rows and builds the list presenter on it.
            page.Presenter = createPresenter(page.View);
            page.Presenter.Decided.Subscribe(decided);
            // Cancel receives this page so it can tell the hub from a screen.
            page.Presenter.Cancelled.Subscribe(_ => Cancel(page));
            // Set before Enter so SetEnabled and Focus during the enter reach the new page.
            m_Top = page;
            await page.Presenter.Enter(focusIndex, isEnabled, null, cancellationToken);
            return page;
        }

        private static IMenuPresenter CreatePresenter(SmartPhoneListView view, IReadOnlyList<string> rows, IReadOnlyList<bool> isEnabled = null)
        {
            view.SetRows(rows, isEnabled);
            // Every list uses the phone's priority and the same presenter settings; only rows and
            // enabled flags differ.
            return MenuPresenterFactory.CreateMenuPresenter(c_Priority, 10, view, null, null, null);
        }

        private void Cancel(Page page)
        {
            // Cancelling the hub, or the only screen in Load or RecollectionSelect mode, asks the
            // owner to close; the page itself stays open.
            if (page == m_Hub || m_Hub == null)
            {
                if (!m_Args.IsProhibitedToClose) { m_Cancelled.OnNext(Unit.Default); }
                return;
            }
            // A screen opened from the hub closes and the hub returns on the row that opened it;
            // e.g. cancelling the glossary re-enters the hub on row 3.
            page.Dispose();
            m_Top = m_Hub;
            // Not awaited, since the cancel handler is synchronous.
            m_Hub.Presenter.Enter(m_ScreenIndex).Forget();
        }

        private void HubDecided(int index)
        {
            // The option menu is not a page: the hub stays as m_Top beneath it.
            if (index == c_OptionIndex)
            {
                OpenOption();
                return;
            }
            // The hub is exited but kept, to be re-entered on cancel.
            m_Hub.Presenter.Exit().Forget();
            // Screens opened from the hub start on the first row, enabled, with no cancellation
            // token.
            OpenScreen(index, 0, true, default).Forget();
        }

        /// <summary>Opens the screen of the hub row: the save and load slots or one of the lists.</summary>
        private UniTask<Page> OpenScreen(int index, int focusIndex, bool isEnabled, CancellationToken cancellationToken)
        {
            // Remembered for SetUserMetaData and for the hub's focus on return.
            m_ScreenIndex = index;
            // Indices of the filled slots, taken when the screen opens; the load decide reads its
            // slot from this array by the decided row.
            var loadSlots = m_MetaData.Where(meta => !meta.IsEmpty()).Select(meta => meta.SaveSlotIndex).ToArray();
            // Save lists slots from 1, leaving out the automatic slot 0; load lists every slot
            // with empty ones disabled; the other screens show ListRows.
            Func<SmartPhoneListView, IMenuPresenter> create = index switch
            {
                c_SaveIndex => view => CreatePresenter(view, SlotRows(1)),
                c_LoadIndex => view => CreatePresenter(view, SlotRows(0), m_MetaData.Select(meta => !meta.IsEmpty()).ToArray()),
                _ => view => CreatePresenter(view, ListRows(index)),
            };
            // Save maps row r to slot r + 1 (row 0 is slot 1); load disables the list before
            // emitting; list screens ignore decides.
            Action<int> decided = index switch
            {
                c_SaveIndex => row => m_SaveDecided.OnNext(row + 1),
                c_LoadIndex => row =>
                {
                    // The scene changes next; the list takes no second decide meanwhile.
                    SetEnabled(false);
                    m_LoadDecided.OnNext(loadSlots[row]);
                },
                _ => row => { },
            };
            // The message log starts at its newest line.
            if (index == c_MessageLogIndex) { focusIndex = int.MaxValue; }
            // Index 6 never reaches here because HubDecided sends it to OpenOption, and s_Screens
            // has no entry for it.
            return OpenPage(s_Screens[index], create, focusIndex, isEnabled, decided, cancellationToken);
        }

        /// <summary>
        /// firstSlot 1 drops the automatic slot 0 for the save screen; 0 keeps it for load.
        /// </summary>
        private string[] SlotRows(int firstSlot) => m_MetaData.Skip(firstSlot).Select(FormatSlot).ToArray();

        /// <summary>Slot number (slot 0 is the automatic save), then the time stamp, play time and previous recollection, or empty.</summary>
        private string FormatSlot(IUserMetaData meta)
        {
            // E.g. slot 7 shows as 07, while slot 0 gets the localized automatic-save label.
            var slot = meta.SaveSlotIndex == 0 ? m_Messages.Get("MID_SMARTPHONE_AUTO_SAVE") : meta.SaveSlotIndex.ToString("D2");
            if (meta.IsEmpty()) { return $"{slot}  {m_Messages.Get("MID_SMARTPHONE_EMPTY")}"; }
            // The recollection title is added only when its id is a known master; otherwise the
            // column is empty.
            var previous = m_Args.RecollectionMasters.ContainsKey(meta.PreviousRecollectionId)
                ? m_Messages.Get("MID_RECOLLECTION_TITLE_" + meta.PreviousRecollectionId) : "";
            // Play time shows whole hours then minutes: 1 h 5 min gives 1:05 and 27 h gives 27:00,
            // with no wrap at a day; InvariantCulture fixes the / and : separators in every
            // locale.
            return string.Format(CultureInfo.InvariantCulture, "{0}  {1:yyyy/MM/dd HH:mm}  {2}:{3:D2}  {4}",
                                 slot, meta.TimeStamp, (int)meta.PlayTime.TotalHours, meta.PlayTime.Minutes, previous);
        }

        /// <summary>The rows of the coffee log, glossary, coffee skill and message log screens.</summary>
        private string[] ListRows(int index)
        {
            IEnumerable<string> rows;
            // Cases are hub rows 2 to 4; any other index, here the message log, falls to default.
            switch (index)
            {
                case 2:
                    // The brew in progress comes first, then the saved logs.
                    rows = (m_Args.CoffeeLog == null ? new string[0] : new[] { m_Messages.Get("MID_SMARTPHONE_COFFEE_LOG_CURRENT") + FormatCoffeeLog(m_Args.CoffeeLog) })
                           .Concat(m_Args.UserData.CoffeeLogs.Select(FormatCoffeeLog));
                    break;
                case 3:
                    var progress = m_Args.UserData.GlossaryProgressCollection.ProgressDictionary;
                    // Only entries whose progress is at least Opened are listed; ids missing from
                    // the progress dictionary are left out.
                    rows = m_Args.GlossaryMasters.Keys
                                 .Where(id => progress.TryGetValue(id, out var value) && value >= (int)GlossaryProgressType.Opened)
                                 .Select(id => m_Messages.Get("MID_GLOSSARY_" + id));
                    break;
                case 4:
                    // A null view-model list gives an empty screen; each row reads Name and
                    // Description from the view model's exposed arguments.
                    rows = (m_Args.CoffeeSkillViewModels ?? new HeavisideCreations.Sts.IViewModel[0])
                           .Select(viewModel => viewModel.ExposeArgs())
                           .Select(skill => $"{skill["Name"]}: {skill["Description"]}");
                    break;
                default:
                    // A line with no speaker name shows its text alone.
                    rows = m_Args.MessageLog.Entries.Select(entry => string.IsNullOrEmpty(entry.Name) ? entry.Text : $"{entry.Name}: {entry.Text}");
                    break;
            }
            // Materialized once, so the rows stay fixed while the screen is open.
            return rows.ToArray();
        }

        /// <summary>Bean (1-based, "-" when none), scooped amount and the five taste values.</summary>
        private string FormatCoffeeLog(ICoffeeLog log)
        {
            // A log with no taste shows a default CoffeeTaste.
            var taste = log.CoffeeTaste ?? new CoffeeTaste();
            // The layout is the localized row format with placeholders 0 to 6; e.g. bean index 0
            // shows as 1 and -1 as -.
            return string.Format(CultureInfo.InvariantCulture, m_Messages.Get("MID_SMARTPHONE_COFFEE_LOG_ROW"),
                                 log.CoffeeBeanIndex < 0 ? "-" : (log.CoffeeBeanIndex + 1).ToString(), log.ScoopedAmount,
                                 taste.Quality, taste.Fruitiness, taste.Acidity, taste.Bitterness, taste.Body);
        }

        /// <summary>The hub waits while the option menu is open; the option's save request saves to the automatic slot 0.</summary>
        private void OpenOption()
        {
            // The hub stops taking input and the blocker steps aside so the option menu gets the
            // keys.
            m_Hub.Presenter.SetEnabled(false);
            m_Blocker.IsInputEnabled = false;
            // The option menu and its subscriptions live until the presenter is disposed.
            var option = m_Args.OptionMenuFactory.OpenOptionMenu().AddTo(m_Disposables);
            // The option's save request writes the current user data to slot 0, the automatic
            // slot.
            option.SaveGameTriggered
                  .Subscribe(_ => ServiceLocator.Resolve<IUserDataManager>().SaveUserData(0, m_Args.UserData))
                  .AddTo(m_Disposables);
            // On exit the blocker and hub come back; m_Hub may be null by then if the phone was
            // closed meanwhile.
            option.ExitFinished
                  .Subscribe(_ =>
                  {
                      m_Blocker.IsInputEnabled = true;
                      m_Hub?.Presenter.SetEnabled(true);
                  })
                  .AddTo(m_Disposables);
            // Entered without awaiting and with no cancellation token.
            option.Enter(default).Forget();
        }
    }
}
