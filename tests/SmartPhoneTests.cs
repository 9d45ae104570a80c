/*
 * Drives the smartphone both as the game opens it in Main and as opened directly through
 * SmartPhoneUtil, and reads its rows by heading. The harness field is created for each test and
 * disposed afterwards. Before checking, tests start a scene, start a conversation or continue a
 * prepared save. The tests cover the forced select at the start of Main, saving into slot 2, the
 * coffee log and skill lists, and how progress decides which select rows and glossary entries
 * appear.
 */
using System;
using Fensalix.Glossary.Model;
using Fensalix.Recollection.Model;
using Fensalix.SmartPhone;
using Fensalix.UserData;
using UnityEngine;
using Xunit;
using static Fensalix.Recollection.Model.RecollectionProgressType;

namespace Fensalix.Tests
{
    /// <summary>The smartphone played through the Main and Title scenes: select, save and the lists.</summary>
    public sealed class SmartPhoneTests : IDisposable
    {
        const string c_Select = "思い出す日を選ぶ";
        readonly GameHarness m_Game = new GameHarness();

        public void Dispose() => m_Game.Dispose();

        [Fact]
        public void MainStartedDirectlyOpensTheSelectPhoneWhichDecidesTheRecollection()
        {
            m_Game.Start("Main");
            // Started directly with no save, Main opens the select phone with only 4/1 on offer.
            m_Game.WaitFor(c_Select, 3f);
            Assert.Contains("Background: NightForInitial", m_Game.Screen);
            Assert.Equal(new[] { "> 4/1  はじまりの日  新着" }, m_Game.Rows(c_Select));
            // Closing is prohibited while a recollection must be chosen.
            m_Game.Press(KeyCode.Escape);
            Assert.Contains(c_Select, m_Game.Screen);
            m_Game.Press(KeyCode.Return);
            m_Game.WaitFor("常連客: はじめまして。");
            // Deciding closes the phone and starts that day's conversation.
            Assert.DoesNotContain(c_Select, m_Game.Screen);
        }

        [Fact]
        public void SaveInGameListsTheSlot()
        {
            m_Game.StartConversation();
            // Opens the phone, then save, then moves down to the second slot and confirms.
            m_Game.Press(KeyCode.Tab, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);
            // The saved row pairs slot 02 with the save's date and time, 0:00 and the
            // recollection's name.
            Assert.Matches(@"^> 02  \d{4}/\d\d/\d\d \d\d:\d\d  0:00  はじまりの日$", m_Game.Rows("セーブ")[1]);
            Assert.Equal(48000, m_Game.Saved(2).PresentDayPlayData.PreviousRecollectionId);
        }

        [Fact]
        public void CoffeeLogAndSkillsListWhatThePlayProduced()
        {
            var data = m_Game.Cleared(48000);
            data.AddCoffeeLog(new CoffeeLog(1, new CoffeeTaste(), 2, new PreInfusionResult(), new PouringResult()));
            data.ModifiableCoffeeSkillStatus.LearnSkill(0);
            m_Game.Continue(data);
            m_Game.WaitFor("[Tab] スマートフォン");
            // Tab opens the phone; two downs reach the coffee log.
            m_Game.Press(KeyCode.Tab, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Assert.Equal(new[] { "> 豆2 2杯 品質0.00 果実味0.00 酸味0.00 苦味0.00 コク0.00" }, m_Game.Rows("コーヒーログ"));
            // Escape backs out to the menu; two more downs reach the skill list.
            m_Game.Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Assert.Equal(new[] { "> 豆の目利き: 豆1のレベルが1上がる" }, m_Game.Rows("コーヒースキル"));
        }

        /// <summary>Select rows: the opened ones in date order with their state, focus on the initial one; glossary: the opened entries.</summary>
        [Fact]
        public void ListsShowOnlyWhatTheProgressOpened()
        {
            m_Game.Start("Title");
            var data = m_Game.Cleared(48000);
            // Three states side by side: 48000 cleared, 40200 played and 40400 newly opened; 40300
            // stays locked and is not listed.
            data.ModifiableRecollectionProgressCollection.SetProgress(40200, Played);
            data.ModifiableRecollectionProgressCollection.SetProgress(40400, Opened);
            data.ModifiableGlossaryProgressCollection.SetProgress(2, GlossaryProgressType.Opened);
            var args = SmartPhoneUtil.CreateArgs(data, null, SmartPhoneOpenMode.RecollectionSelect);
            // Focus starts on 40400 rather than on the first row.
            args.InitialSelectedRecollection = RecollectionMasterDataUtil.GetMasterDictionary()[40400];
            var select = SmartPhoneUtil.OpenSmartPhone(args);
            IRecollectionMaster decided = null;
            // Records the decided master for the assertion below.
            select.RecollectionDecided.Subscribe(master => decided = master);
            m_Game.Run(0.5f);
            Assert.Equal(new[] { "  4/1  はじまりの日  クリア", "  4/2  一杯のコーヒー  プレイ済み", "> 4/4  何気ない話  新着" }, m_Game.Rows(c_Select));
            // Up from 4/4 lands on 4/2, so 40200 is the one decided.
            m_Game.Press(KeyCode.UpArrow, KeyCode.Return);
            Assert.Equal(40200, decided.Id);
            select.Exit();
            // Reopened in the default mode; four ups and a confirm open the glossary, which lists
            // only entry 2.
            SmartPhoneUtil.OpenSmartPhone(SmartPhoneUtil.CreateArgs(data, null));
            m_Game.Press(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.Return);
            Assert.Equal(new[] { "> 蒸らし: 最初に少しお湯を注いで待つこと" }, m_Game.Rows("用語集"));
        }
    }
}
