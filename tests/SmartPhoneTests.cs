using System;
using System.Linq;
using Fensalix.Day;
using Fensalix.Glossary.Model;
using Fensalix.Recollection.Model;
using Fensalix.SmartPhone;
using Fensalix.UserData;
using HeavisideCreations;
using UnityEngine;
using Xunit;
using static Fensalix.Recollection.Model.RecollectionProgressType;

namespace Fensalix.Tests
{
    /// <summary>The smartphone played through the Main and Title scenes: select, save, load and the lists.</summary>
    public sealed class SmartPhoneTests : IDisposable
    {
        readonly GameHarness m_Game = new GameHarness();

        public void Dispose() => m_Game.Dispose();

        /// <summary>The rows of the open phone screen: the lines after its title.</summary>
        static string[] Rows(string title) => Engine.ScreenLines().SkipWhile(line => line != title).Skip(1).ToArray();

        /// <summary>Main started directly: decides the opening recollection and waits for its talk.</summary>
        void StartTalk()
        {
            m_Game.Start("Main");
            m_Game.WaitFor("思い出す日を選ぶ");
            m_Game.Press(KeyCode.Return);
            m_Game.WaitFor("[Tab] スマートフォン");
        }

        /// <summary>Saves to the slots (as earlier plays did), then starts the title again and opens its Load phone.</summary>
        void OpenTitleLoad(params (int Slot, UserData.UserData Data)[] saves)
        {
            m_Game.Start("Title");
            foreach (var (slot, data) in saves) { ServiceLocator.Resolve<IUserDataManager>().SaveUserData(slot, data); }
            m_Game.Start("Title");
            m_Game.WaitFor("> つづきから");
            m_Game.Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
        }

        static UserData.UserData AfterClearing(int previousRecollectionId)
        {
            var data = new UserData.UserData(DateTime.Now);
            data.ModifiableRecollectionProgressCollection.SetProgress(previousRecollectionId, Completed);
            data.ModifiablePresentDayPlayData.SetPreviousRecollection(previousRecollectionId, true, false);
            return data;
        }

        [Fact]
        public void SelectPhoneDecidesTheRecollection()
        {
            m_Game.Start("Main");
            m_Game.WaitFor("思い出す日を選ぶ");
            Assert.Equal(new[] { "> 4/1  はじまりの日  新着" }, Rows("思い出す日を選ぶ"));
            // Closing is prohibited while a recollection must be chosen.
            m_Game.Press(KeyCode.Escape);
            Assert.Contains("思い出す日を選ぶ", m_Game.Screen);
            m_Game.Press(KeyCode.Return);
            m_Game.WaitFor("常連客: はじめまして。");
            Assert.DoesNotContain("思い出す日を選ぶ", m_Game.Screen);
        }

        [Fact]
        public void SaveInGameListsTheSlot()
        {
            StartTalk();
            m_Game.Press(KeyCode.Tab, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);
            Assert.Matches(@"^> 02  \d{4}/\d\d/\d\d \d\d:\d\d  0:00  はじまりの日$", Rows("セーブ")[1]);
            var saved = new UserDataManager();
            saved.LoadMetaData();
            Assert.Equal(48000, saved.MetaDataList[2].PreviousRecollectionId);
            // Cancel goes back to the hub, then closes the phone; the talk goes on.
            m_Game.Press(KeyCode.Escape);
            Assert.Equal("> セーブ", Rows("スマートフォン")[0]);
            m_Game.Press(KeyCode.Escape, KeyCode.Return);
            Assert.DoesNotContain("スマートフォン", Engine.ScreenLines());
            m_Game.WaitFor("マスター: 何をお飲みになりますか？");
        }

        [Fact]
        public void LoadFromTheTitleSkipsEmptySlots()
        {
            OpenTitleLoad((1, AfterClearing(48000)), (3, AfterClearing(40200)));
            var rows = Rows("ロード");
            Assert.Equal(new[] { "  オート  空きスロット (-)", "  02  空きスロット (-)" }, new[] { rows[0], rows[2] });
            Assert.StartsWith("> 01", rows[1]);
            m_Game.Press(KeyCode.DownArrow);
            Assert.StartsWith("> 03", Rows("ロード")[3]);
            m_Game.Press(KeyCode.Return);
            m_Game.WaitFor("[Tab] スマートフォン");
            Assert.Equal(40200, ServiceLocator.Resolve<DayArgs>().UserData.PresentDayPlayData.PreviousRecollectionId);
        }

        [Fact]
        public void ListsShowWhatThePlayProduced()
        {
            var data = AfterClearing(48000);
            data.AddCoffeeLog(new CoffeeLog(1, new CoffeeTaste(), 2, new PreInfusionResult(), new PouringResult()));
            data.ModifiableCoffeeSkillStatus.LearnSkill(0);
            OpenTitleLoad((1, data));
            m_Game.Press(KeyCode.Return);
            m_Game.WaitFor("[Tab] スマートフォン");
            m_Game.Press(KeyCode.Tab, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Assert.Equal(new[] { "> 豆2 2杯 品質0.00 果実味0.00 酸味0.00 苦味0.00 コク0.00" }, Rows("コーヒーログ"));
            m_Game.Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Assert.Equal(new[] { "> 豆の目利き: 豆1のレベルが1上がる" }, Rows("コーヒースキル"));
            m_Game.Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.Return);
            Assert.Equal(new[] { "> マスター: いらっしゃいませ。今夜はどの思い出を？" }, Rows("会話ログ"));
        }

        /// <summary>Select rows: the opened ones in date order with their state, focus on the initial one; glossary: the opened entries.</summary>
        [Fact]
        public void ListsShowOnlyWhatTheProgressOpened()
        {
            m_Game.Start("Title");
            var data = AfterClearing(48000);
            data.ModifiableRecollectionProgressCollection.SetProgress(40200, Played);
            data.ModifiableRecollectionProgressCollection.SetProgress(40400, Opened);
            data.ModifiableGlossaryProgressCollection.SetProgress(2, GlossaryProgressType.Opened);
            var args = SmartPhoneUtil.CreateArgs(data, null, SmartPhoneOpenMode.RecollectionSelect);
            args.InitialSelectedRecollection = RecollectionMasterDataUtil.GetMasterDictionary()[40400];
            var select = SmartPhoneUtil.OpenSmartPhone(args);
            IRecollectionMaster decided = null;
            select.RecollectionDecided.Subscribe(master => decided = master);
            m_Game.Run(0.5f);
            Assert.Equal(new[] { "  4/1  はじまりの日  クリア", "  4/2  一杯のコーヒー  プレイ済み", "> 4/4  何気ない話  新着" }, Rows("思い出す日を選ぶ"));
            m_Game.Press(KeyCode.UpArrow, KeyCode.Return);
            Assert.Equal(40200, decided.Id);
            select.Exit();
            SmartPhoneUtil.OpenSmartPhone(SmartPhoneUtil.CreateArgs(data, null));
            m_Game.Press(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.Return);
            Assert.Equal(new[] { "> 蒸らし: 最初に少しお湯を注いで待つこと" }, Rows("用語集"));
        }
    }
}
