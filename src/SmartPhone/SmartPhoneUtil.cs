/*
 * Helpers for the in-game smartphone menu. CreateArgs gathers user data, master dictionaries,
 * skill view models and save-slot metadata into one argument object. OpenSmartPhone builds the
 * presenter from those args and wires its save, load and cancel streams. Saving writes the slot
 * and pushes the refreshed metadata back into the open menu. Loading reads the slot and switches
 * to the Main scene with the loaded data. An optional clock is paused on open and resumed only
 * when the menu is cancelled.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Scene;
using HeavisideCreations.Time;
using UniRx;
using Fensalix.Glossary.Model;
using Fensalix.Coffee.Controller;
using Fensalix.Coffee.Model;
using Fensalix.Coffee.Model.Skill;
using Fensalix.Day;
using Fensalix.Recollection.Model;
using Fensalix.Option;
using Fensalix.Talk.Model;
using Fensalix.UserData.Model;
using Fensalix.UserData;
using IViewModel = HeavisideCreations.Sts.IViewModel;

namespace Fensalix.SmartPhone
{
    /// <summary>
    /// スマートフォンを開くのに便利な関数たち
    /// </summary>
    internal static class SmartPhoneUtil
    {
        /// <summary>
        /// スマートフォンメニューの引数を作る
        /// </summary>
        public static SmartPhoneMenuArgs CreateArgs(
            IModifiableUserData userData,
            IMessageLog messageLog,
            SmartPhoneOpenMode openMode = SmartPhoneOpenMode.Normal,
            bool isSingleMode = false,
            bool isTitleScene = false,
            bool isProhibitedToClose = false
        )
        {
            // Only used here for its slot metadata list, which the menu shows for save and load.
            var saveSlotManager = ServiceLocator.Resolve<IUserDataManager>();

            // userData may be null, as when opened from the title; the coffee skill list is then
            // left null while the other fields are still filled, including master dictionaries
            // fetched anew on each call.
            return new SmartPhoneMenuArgs
            {
                OpenMode = openMode,
                IsSingleMode = isSingleMode,
                IsTitleScene = isTitleScene,
                IsProhibitedToClose = isProhibitedToClose,
                OptionMenuFactory = new OptionMenuFactory(),

                UserData = userData,
                RecollectionMasters = RecollectionMasterDataUtil.GetMasterDictionary(),
                GlossaryMasters = GlossaryMasterDataUtil.GetMasterDictionary(),
                CoffeeSkillViewModels = userData == null ? null : CreateCoffeeSkillViewModels(userData),
                MessageLog = messageLog,
                SaveSlotMetaDataList = saveSlotManager.MetaDataList,
            };
        }

        /// <summary>
        /// スマートフォンメニューを開く
        /// </summary>
        public static ISmartPhoneMenuPresenter OpenSmartPhone(SmartPhoneMenuArgs args, IPausable clock = null)
        {
            // 時間を止めて再生を止める
            clock?.Pause();

            var presenter = SmartPhoneMenuFactory.CreateSmartPhoneMenu(args);
            // Saves the user data captured in args when the menu was built, not data read at the
            // moment of saving.
            presenter.SaveDecided.Subscribe(slotIndex => Save(presenter, slotIndex, args.UserData));
            presenter.LoadDecided.Subscribe(slotIndex => Load(slotIndex, args.IsTitleScene));
            // Only the cancel path resumes the clock: a save leaves it paused, and a load leaves
            // through a scene change.
            presenter.Cancelled.Subscribe(_ =>
            {
                // 時間を再開
                clock?.Resume();
                presenter.Exit();
            });
            // Opens with focus on the first entry.
            presenter.Enter(0);

            return presenter;
        }

        private static void Save(ISmartPhoneMenuPresenter presenter, int slotIndex, IUserData userData)
        {
            var userDataManager = ServiceLocator.Resolve<IUserDataManager>();
            userDataManager.SaveUserData(slotIndex, userData);
            // Metadata is read after the save, so the menu gets the slot's freshly written entry.
            presenter.SetUserMetaData(userDataManager.MetaDataList[slotIndex]);
        }

        private static void Load(int slotIndex, bool isTitleScene)
        {
            var userDataManager = ServiceLocator.Resolve<IUserDataManager>();
            var userData = userDataManager.LoadUserData(slotIndex);
            // The scene change is fire-and-forget. The title-scene flag travels on as
            // ComesFromTitle, so Main can tell a load from the title apart from one made in play.
            ServiceLocator.Resolve<ISceneManager>().ChangeSceneAsync(
                "Main",
                new MainArgs() { Mode = MainArgs.ModeType.Main, UserData = userData, ComesFromTitle = isTitleScene }
            ).Forget();
        }

        private static IReadOnlyList<IViewModel> CreateCoffeeSkillViewModels(IUserData userData)
        {
            // Enabled skills are sorted by their record Index, not by Id. Each becomes a view
            // model with its id, current level and the rarity for that level. ToArray fixes the
            // list at the moment the menu args are built.
            return userData
                .GetEnableSkillRecords()
                .OrderBy(pair => pair.Record.Index)
                .Select(pair => new CoffeeSkillListViewModel(pair.Record.Id, pair.Level, pair.Record.GetRarity(pair.Level)))
                .ToArray();
        }
    }
}
