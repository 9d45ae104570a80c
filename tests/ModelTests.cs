/*
 * Exercises the model layer directly against the shipped master data, which the constructor loads
 * before each test. The harness field gives the data path and is disposed afterwards. The tests
 * drive GameCycleState's private unlock pass by reflection, and alternate save files within one
 * slot and reload them. They also check message lookup per language with fallback, and a config
 * round trip through save and load with reflection callbacks. The last test checks that learned
 * coffee skills appear in the phone's view models and raise a bean's quality.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Fensalix.Coffee.Model;
using Fensalix.Config;
using Fensalix.Message;
using Fensalix.Recollection.Model;
using Fensalix.UserData;
using Fensalix.UserData.Model;
using HeavisideCreations;
using HeavisideCreations.Input;
using UnityEngine;
using Xunit;
using static Fensalix.Recollection.Model.RecollectionProgressType;

namespace Fensalix.Tests
{
    /// <summary>Master data, user data, messages and config, run against the shipped data.</summary>
    public sealed class ModelTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own harness and
        /// DataPath.
        /// </summary>
        readonly GameHarness m_Game = new GameHarness();

        /// <summary>
        /// Master lookups in every test depend on this load having run.
        /// </summary>
        public ModelTests() => MasterData.Initializer.Initialize();

        public void Dispose() => m_Game.Dispose();

        [Fact]
        public void UnlockPassOpensTheChainStepByStep()
        {
            var userData = new UserData.UserData(DateTime.Now);
            var cycle = new GameCycleState(new Day.DayArgs { UserData = userData }, false);
            // UnlockRecollection is non-public, so it is reached by reflection; each call is one
            // unlock pass.
            var unlock = typeof(GameCycleState).GetMethod("UnlockRecollection", BindingFlags.Instance | BindingFlags.NonPublic);
            // Runs one pass and returns the ids of the masters it newly opened, in the order
            // returned.
            int[] Pass() => ((IEnumerable<IRecollectionMaster>)unlock.Invoke(cycle, null)).Select(m => m.Id).ToArray();
            var progress = userData.ModifiableRecollectionProgressCollection;

            progress.SetProgress(48000, Completed);
            Assert.Equal(new[] { 40200 }, Pass());
            // A second pass with nothing newly completed opens nothing, so entries already opened
            // are not returned again.
            Assert.Empty(Pass());
            progress.SetProgress(40200, Completed);
            // 40400 needs three opened, which 40300 brings in the same pass; the Screen entry then completes at once.
            Assert.Equal(new[] { 40300, 40400 }, Pass());
            Assert.Equal(Completed, progress.GetProgress(40500));
            // The five are 48000, 40200, 40300, 40400 and 40500, the entries no longer locked.
            Assert.Equal(5, progress.GetUnlockedCount());
            progress.SetProgress(40300, Completed);
            // Completing 40300 alone opens nothing; 40109 waits on 40400 below.
            Assert.Empty(Pass());
            progress.SetProgress(40400, Completed);
            Assert.Equal(new[] { 40109 }, Pass());
            progress.SetProgress(40109, Completed);
            Assert.Empty(Pass());
            // The pass does not open 48001 even after 40109; it is completed by playing the
            // ending, as MainTests shows.
            Assert.Equal(Locked, progress.GetProgress(48001));
        }

        [Fact]
        public void SavesAlternateBetweenTwoFilesAndLoadTheLatest()
        {
            // A fresh manager on an empty data path reports no slot in use.
            var manager = new UserDataManager();
            manager.LoadMetaData();
            Assert.False(manager.HasNonEmptySlot());
            var data = new UserData.UserData(DateTime.Now);
            data.SetGeneralFlags(new Dictionary<int, int> { { 3, 1 } });
            data.ModifiableCoffeeSkillStatus.LearnSkill(0);
            data.AddCoffeeLog(new CoffeeLog(1, new CoffeeTaste(), 10, new PreInfusionResult(), new PouringResult()));
            // Each save marks a different recollection completed and previous and writes slot 1,
            // so the files can be told apart by their previous id.
            void Save(int previousId)
            {
                data.ModifiableRecollectionProgressCollection.SetProgress(previousId, Completed);
                data.ModifiablePresentDayPlayData.SetPreviousRecollection(previousId, true, false);
                manager.SaveUserData(1, data);
            }
            // File names only, for slot 1, from anywhere under the data path, sorted.
            string[] Files() => Directory.GetFiles(m_Game.DataPath, "01*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(f => f).ToArray();

            Save(48000);
            // The first save writes the meta file and file a.
            Assert.Equal(new[] { "01.meta", "01a.bin" }, Files());
            Save(40200);
            // The second save writes file b and leaves a in place.
            Assert.Equal(new[] { "01.meta", "01a.bin", "01b.bin" }, Files());

            var reloaded = new UserDataManager();
            reloaded.LoadMetaData();
            var meta = reloaded.GetLatestMetaData();
            // The meta follows the latest save: previous 40200 and two cleared, 48000 and 40200.
            Assert.Equal((1, 40200, 2), (meta.SaveSlotIndex, meta.PreviousRecollectionId, meta.ClearedRecollectionCount));
            // Slot 0 was never written, so its meta stays empty.
            Assert.True(reloaded.MetaDataList[0].IsEmpty());
            var loaded = reloaded.LoadUserData(1);
            Assert.Equal(40200, loaded.PresentDayPlayData.PreviousRecollectionId);
            Assert.Equal(Completed, loaded.RecollectionProgressCollection.GetProgress(48000));
            // General flags, skill levels and coffee logs survive the round trip along with
            // progress.
            Assert.Equal((1, 1, 10), (loaded.GeneralFlags[3], loaded.CoffeeSkillStatus.SkillLevels[0], loaded.CoffeeLogs.Single().ScoopedAmount));

            // The third save writes the first file again; the second is no longer read.
            Save(40300);
            // With b deleted, getting 40300 back shows that the third save went to a and that a is
            // the file read.
            File.Delete(Directory.GetFiles(m_Game.DataPath, "01b.bin", SearchOption.AllDirectories).Single());
            reloaded.LoadMetaData();
            Assert.Equal(40300, reloaded.LoadUserData(1).PresentDayPlayData.PreviousRecollectionId);
        }

        [Theory]
        [InlineData(LanguageCode.Ja, "はい", "豆の目利き")]
        [InlineData(LanguageCode.En, "Yes", "Bean Judge")]
        [InlineData(LanguageCode.Unknown, "はい", "豆の目利き")]
        public void MessagesFollowTheLanguageAndFallBack(LanguageCode language, string yes, string sameTextOtherId)
        {
            var messages = new MessageManager(language);
            // Ja and Unknown both give the Japanese text; En gives the English one.
            Assert.Equal(yes, messages.Get("MID_SYSTEM_YES"));
            Assert.Equal(sameTextOtherId, messages.Get("MID_COFFEE_SKILL_NAME_S01_3"));
            // This id gives the Japanese text under every language, En included, so a message
            // missing in one language falls back.
            Assert.Equal("追加ターン", messages.Get("MID_BOARDGAME_ANIMALS_LEADERSKILL_4_NAME"));
            // An unknown id yields an empty string.
            Assert.Equal("", messages.Get("MID_NO_SUCH_MESSAGE"));
        }

        [Fact]
        public void ConfigKeepsDefaultsSwapsKeysAndReflectsOnlyWhenAsked()
        {
            // Records each reflection callback's name and the config it received, to show when
            // reflection happens.
            var reflected = new List<(string, IConfigData)>();
            ConfigManager Load()
            {
                var manager = new ConfigManager(c => reflected.Add(("sound", c)), c => reflected.Add(("graphic", c)),
                    c => reflected.Add(("input", c)), c => reflected.Add(("language", c)));
                manager.Load();
                return manager;
            }
            var config = Load();
            var data = config.ConfigData;
            // Defaults when no config is saved: 1920x1080, windowed, language unknown.
            Assert.Equal((1920, 1080, WindowMode.Onwindow, LanguageCode.Unknown), (data.WindowWidth, data.WindowHeight, data.WindowMode, data.Language));
            Assert.Equal(KeyCode.Return, data.GetKeyboardBindCode(4).KeyCode);
            // Key type 6 has no keyboard bind, and type 4 has no gamepad bind.
            Assert.Null(data.GetKeyboardBindCode(6));
            Assert.Null(data.GetGamepadBindCode(4));

            // With swapping on, the type that held Space (7) takes 4's old Return; with it off, P
            // goes on 5 while 8 keeps P as well.
            config.ConfigDataModifier.SetKeyboardBindCode(4, new KeyBindCode(KeyCode.Space), true);
            config.ConfigDataModifier.SetKeyboardBindCode(5, new KeyBindCode(KeyCode.P), false);
            // Volume 3 reads back as 0.3f at index 0; index 1 keeps its 0.8f default.
            config.ConfigDataModifier.SetBgmVolume(3);
            config.ConfigDataModifier.SetLanguage(LanguageCode.En);
            config.Save();

            var loaded = Load();
            // Neither Load nor Save calls the reflection callbacks; only the Reflect methods do.
            Assert.Empty(reflected);
            data = loaded.ConfigData;
            Assert.Equal(new[] { KeyCode.Space, KeyCode.P, KeyCode.Return, KeyCode.P },
                new[] { 4, 5, 7, 8 }.Select(keyType => data.GetKeyBindConfigCallback(DeviceInputType.Keyboard, keyType).KeyCode));
            Assert.Equal((0.3f, 0.8f, LanguageCode.En), (data.GetVolumeConfigCallback(0), data.GetVolumeConfigCallback(1), data.Language));
            loaded.ReflectSoundConfig();
            loaded.ReflectGraphicConfig();
            loaded.ReflectInputConfig();
            loaded.ReflectLanguageConfig();
            // Each Reflect method runs only its own callback, once, and passes the loaded
            // ConfigData instance itself.
            Assert.Equal(new[] { "sound", "graphic", "input", "language" }, reflected.Select(r => r.Item1));
            Assert.All(reflected, r => Assert.Same(data, r.Item2));
        }

        [Fact]
        public void LearnedSkillsShowInThePhoneAndRaiseTheirBean()
        {
            // Registered before the phone args are built, with English messages so the skill names
            // read in English.
            ServiceLocator.Register<IUserDataManager>(new UserDataManager());
            ServiceLocator.Register<HeavisideCreations.Message.IMessageManager>(new MessageManager(LanguageCode.En));
            var data = new UserData.UserData(DateTime.Now);
            // Learns row 2 once and row 0 four times.
            foreach (var index in new[] { 2, 0, 0, 0, 0 }) data.ModifiableCoffeeSkillStatus.LearnSkill(index);

            var args = SmartPhone.SmartPhoneUtil.CreateArgs(data, null);
            // S01 learned four times counts at its last level, 3 (rarity 3, shown 0-based).
            Assert.Equal(new[] { ("Bean Judge", 2), ("Skilled Brewing", 1) },
                args.CoffeeSkillViewModels.Select(vm => ((string)vm.ExposeArgs()["Name"], (int)vm.ExposeArgs()["Rarity"])));
            // The bean list is built from the enabled skill masters at their learned levels.
            var beans = CoffeeBeanMasterDataUtil.GetSelectableCoffeeBeans(data.GetEnableSkillRecords().Select(p => p.Record.GetMaster(p.Level)).ToArray());
            // The second bean's quality is 3.1, against 2 for the others: the raise from the
            // learned skills.
            Assert.Equal(new[] { 2f, 3.1f, 2f }, beans.Select(b => b.Quality));
        }
    }
}
