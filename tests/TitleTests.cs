/*
 * Drives the title scene through a game harness by pressing keys, then checks the drawn screen
 * text, the log, the saved config and the scene changes asked for. StartTitle writes the saves,
 * starts the title and waits for the menu cursor. It then wraps the registered scene manager in
 * SceneRequests, so each later scene change is added to m_SceneRequests before it is passed on.
 * OpenOption walks from a title with no saves into an option sub-menu, and several tests count
 * their further key presses from where it leaves the cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Fensalix.Config;
using Fensalix.UI.Dialog;
using HeavisideCreations;
using HeavisideCreations.Scene;
using UnityEngine;
using Xunit;
using static UnityEngine.KeyCode;

namespace Fensalix.Tests
{
    /// <summary>The title screen from start, each menu row's job, and the dialog and option rules they rest on.</summary>
    public sealed class TitleTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of this class for each test, so each test gets its own
        /// harness, which Dispose releases.
        /// </summary>
        readonly GameHarness m_Game = new GameHarness();
        /// <summary>
        /// Shared with the SceneRequests wrapper, which appends to it; tests read it to see which
        /// scene was asked for and with what arguments.
        /// </summary>
        readonly List<(string Scene, MainArgs Args)> m_SceneRequests = new List<(string, MainArgs)>();

        public void Dispose() => m_Game.Dispose();

        /// <summary>Starts the title with saves in these slots (the last the newest), each after clearing a recollection, and waits for the menu.</summary>
        void StartTitle(params (int Slot, int Cleared)[] saves)
        {
            // The saves are written before the title starts so the menu can see them, and the loop
            // order decides which one counts as newest.
            foreach (var (slot, cleared) in saves) m_Game.Save(slot, m_Game.Cleared(cleared));
            m_Game.Start("Title");
            // The "> " cursor marker shows that the menu has been drawn.
            m_Game.WaitFor("> ");
            // Registered after start, so it wraps the manager the game already uses and the
            // title's own load is not recorded.
            ServiceLocator.Register<ISceneManager>(new SceneRequests(ServiceLocator.Resolve<ISceneManager>(), m_SceneRequests));
        }

        /// <summary>
        /// Builds a fresh manager and loads it, so the asserts check what was written to storage
        /// rather than the live settings.
        /// </summary>
        static IConfigData SavedConfig()
        {
            var config = new ConfigManager(null, null, null, null);
            config.Load();
            return config.ConfigData;
        }

        /// <summary>
        /// With no saves the cursor starts on はじめから, and one DownArrow skips the disabled ロード row
        /// to reach オプション.
        /// </summary>
        void OpenOption(int row)
        {
            m_Game.Press(DownArrow, Return);
            for (var i = 0; i < row; i++) m_Game.Press(DownArrow);
            m_Game.Press(Return, DownArrow);
        }

        [Theory]
        [InlineData(false, "  つづきから (-)|> はじめから|  ロード (-)|  オプション|  クレジット|  終了")]
        [InlineData(true, "> つづきから|  はじめから|  ロード|  オプション|  クレジット|  終了")]
        public void StartShowsTheMenuForTheSavesAndPlaysTheTitleMusic(bool hasSave, string rows)
        {
            // An empty array means no saves are written.
            StartTitle(hasSave ? new[] { (4, 48000) } : new (int, int)[0]);

            // Compares the whole screen line by line: the title, six rows, then the key help.
            // Without a save, つづきから and ロード are marked "(-)" and the cursor starts on はじめから.
            Assert.Equal(new[] { "Fensalix" }.Concat(rows.Split('|')).Concat(new[] { "[Up/Down] 選択", "[Return] 決定" }), m_Game.Screen.Split('\n'));
            Assert.Contains("[audio] play title on Channel0 (loop)", m_Game.Log);
        }

        [Fact]
        public void NewGameChangesToMainInMainMode()
        {
            StartTitle();
            m_Game.Press(Return, 1f);

            var (scene, args) = Assert.Single(m_SceneRequests);
            // A new game carries no user data and ComesFromTitle is false, unlike the continue
            // case.
            Assert.Equal(("Main", MainArgs.ModeType.Main, null, false), (scene, args.Mode, args.UserData, args.ComesFromTitle));
            Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ContinueLoadsTheNewestSaveIntoMain()
        {
            // The slots are out of order; slot 2 is saved last with 40400, so the test shows that
            // continue picks the newest save rather than the highest slot.
            StartTitle((5, 40200), (7, 40300), (2, 40400));
            m_Game.Press(Return, 1f);

            var (scene, args) = Assert.Single(m_SceneRequests);
            Assert.Equal(("Main", MainArgs.ModeType.Main, true), (scene, args.Mode, args.ComesFromTitle));
            Assert.Equal(40400, args.UserData.PresentDayPlayData.PreviousRecollectionId);
            Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        /// <summary>The load phone skips empty slots; cancel gives the menu and its key help back; a slot loads into Main.</summary>
        [Fact]
        public void LoadGameListsTheSavedSlotsCancelsToTheMenuAndLoadsASlotIntoMain()
        {
            StartTitle((1, 48000), (3, 40200));
            // With saves the cursor starts on つづきから, so two presses reach ロード.
            m_Game.Press(DownArrow, DownArrow, Return);
            var rows = m_Game.Rows("ロード");
            // Empty slots are listed but marked "(-)", and the cursor starts on slot 01, the first
            // filled row.
            Assert.Equal(new[] { "  オート  空きスロット (-)", "  02  空きスロット (-)" }, new[] { rows[0], rows[2] });
            Assert.StartsWith("> 01", rows[1]);
            Assert.DoesNotContain("[Return] 決定", m_Game.Screen);
            m_Game.Press(Escape);
            Assert.EndsWith("> ロード\n  オプション\n  クレジット\n  終了\n[Up/Down] 選択\n[Return] 決定", m_Game.Screen);
            // Down from slot 01 skips the empty slot 02 and lands on slot 03 at row 3.
            m_Game.Press(Return, DownArrow);
            Assert.StartsWith("> 03", m_Game.Rows("ロード")[3]);
            m_Game.Press(Return);
            // Waits for the main scene's key help, which shows that the load finished.
            m_Game.WaitFor("[Tab] スマートフォン");

            var (scene, args) = Assert.Single(m_SceneRequests);
            Assert.Equal(("Main", 40200), (scene, args.UserData.PresentDayPlayData.PreviousRecollectionId));
        }

        [Fact]
        public void CreditShowsTheCreditsUntilDecideOrCancel()
        {
            StartTitle();
            // Runs once for each close key; the two UpArrows go from クレジット back to はじめから, skipping
            // the disabled ロード.
            foreach (var close in new[] { Return, Escape })
            {
                m_Game.Press(DownArrow, DownArrow, Return);
                Assert.Contains("Thank you for playing!", m_Game.Screen);
                m_Game.Press(close);
                Assert.DoesNotContain("Thank you for playing!", m_Game.Screen);
                m_Game.Press(UpArrow, UpArrow);
            }
            // A single Down landing on オプション shows the cursor was back on はじめから after each loop.
            m_Game.Press(DownArrow);
            Assert.Contains("> オプション", m_Game.Screen);
        }

        [Fact]
        public void ExitAsksAndQuitsOnYesOnly()
        {
            StartTitle();
            // Up from はじめから skips the disabled つづきから and wraps round to 終了.
            m_Game.Press(UpArrow, Return);
            Assert.Contains("ゲームを終了しますか？\n> はい\n  いいえ", m_Game.Screen);
            // いいえ closes the dialog without quitting; the test then reopens it and takes the
            // default はい.
            m_Game.Press(DownArrow, Return);
            Assert.DoesNotContain("ゲームを終了しますか？", m_Game.Screen);
            Assert.False(Engine.QuitRequested);
            m_Game.Press(Return, Return);
            Assert.True(Engine.QuitRequested);
        }

        [Theory]
        [InlineData(Return, 6)]
        [InlineData(Escape, 8)]
        public void SoundVolumeChangesLiveAndIsSavedOrRestoredOnCancel(KeyCode close, int volume)
        {
            StartTitle();
            OpenOption(0);
            // Leaving and opening the sound menu again must not double its steps.
            m_Game.Press(Escape, Return, DownArrow, Return, UpArrow, UpArrow);
            Assert.Contains("> BGM\n< 6 >\n  効果音\n8", m_Game.Screen);
            var bgm = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(source => source.name == "Channel0");
            // The change is live: BGM at 6 means the Channel0 source plays at 6/10 = 0.6 before
            // the menu is closed.
            Assert.Equal(0.6f, bgm.volume, 3);
            m_Game.Press(close);

            // Return keeps 6 and Escape restores the earlier 8, and the saved config holds the
            // same value in both cases.
            Assert.Equal(volume / 10f, bgm.volume, 3);
            Assert.Equal(volume, SavedConfig().BgmVolume);
            m_Game.Press(Escape, Escape);
            Assert.Contains("[Up/Down] 選択", m_Game.Screen);
            // Up from オプション skips ロード, so landing on はじめから shows the cursor came back to オプション.
            m_Game.Press(UpArrow);
            Assert.Contains("> はじめから", m_Game.Screen);
        }

        [Theory]
        [InlineData(Return, "> New Game")]
        [InlineData(DownArrow, "  操作\n> 言語\n日本語")]
        public void LanguageChangeAsksSavesAndReturnsToTheTitle(KeyCode answer, string screen)
        {
            StartTitle();
            OpenOption(1);
            m_Game.Press(Return, DownArrow, Return);
            Assert.Contains("言語を変更してタイトルに戻りますか？", m_Game.Screen);
            m_Game.Press(answer);
            // DownArrow selects いいえ, which then needs Return; Return alone takes the default はい.
            if (answer == DownArrow) m_Game.Press(Return);
            // Gives the title time to reload after a yes.
            m_Game.Run(5f);

            Assert.Contains(screen, m_Game.Screen);
            // Yes saves English and shows the English title; no leaves the saved language Unknown
            // and keeps the option screen showing 日本語.
            Assert.Equal(answer == Return ? LanguageCode.En : LanguageCode.Unknown, SavedConfig().Language);
        }

        [Fact]
        public void KeyRebindWaitsForAKeySwapsAndWorksAtOnce()
        {
            StartTitle();
            OpenOption(2);
            m_Game.Press(Return);
            // "[...]" shows the row is waiting for the next key press.
            Assert.Contains("> 上\n[...]", m_Game.Screen);
            m_Game.Press(DownArrow);

            Assert.Contains("> 上\n[Down]", m_Game.Screen);
            var config = SavedConfig();
            // Down already belonged to bind 1, so the two binds swap: bind 0 takes Down and bind 1
            // takes Up.
            Assert.Equal((DownArrow, UpArrow), (config.GetKeyboardBindCode(0).KeyCode, config.GetKeyboardBindCode(1).KeyCode));
            // Down now works as up at once, wrapping the cursor from 上 to 早送り.
            m_Game.Press(DownArrow);
            Assert.Contains("> 早送り", m_Game.Screen);
        }

        [Fact]
        public void NorthKeyOpensTheResetDialogOfTheSubMenu()
        {
            StartTitle();
            OpenOption(0);
            // Space acts as the north key here.
            m_Game.Press(Space);
            Assert.Contains("サウンド設定を初期設定に戻しますか？", m_Game.Screen);
            m_Game.Press(Escape);
            Assert.DoesNotContain("初期設定", m_Game.Screen);
            Assert.Contains("> BGM", m_Game.Screen);
        }

        [Theory]
        [InlineData(new[] { Escape }, 2)]
        [InlineData(new[] { DownArrow, Return }, 1)]
        public void ChoiceDialogTakesTheKeysAndCancelChoosesTheCancelIndex(KeyCode[] keys, int chosen)
        {
            StartTitle();
            var results = new List<int>();
            // Index 2 is passed as the cancel index, so Escape yields 2, while Down then Return
            // picks 1.
            ServiceLocator.Resolve<IDialogManager>().CreateChoiceDialog("?", new[] { "a", "b", "c" }, 2).Subscribe(results.Add);
            m_Game.Press(keys);

            Assert.Equal(new[] { chosen }, results);
            // The dialog closes back onto the title without asking for a scene change.
            Assert.Contains("> はじめから", m_Game.Screen);
            Assert.Empty(m_SceneRequests);
        }

        /// <summary>Records the scene changes the game asks for and passes them on.</summary>
        sealed class SceneRequests : ISceneManager
        {
            readonly ISceneManager m_Inner;
            readonly List<(string, MainArgs)> m_Requests;

            public SceneRequests(ISceneManager inner, List<(string, MainArgs)> requests) => (m_Inner, m_Requests) = (inner, requests);

            public UniTask ChangeSceneAsync(string sceneName, object args)
            {
                // Arguments that are not MainArgs are recorded as null.
                m_Requests.Add((sceneName, args as MainArgs));
                // Passing the call on lets the real scene change happen, which the tests check
                // through the active scene name.
                return m_Inner.ChangeSceneAsync(sceneName, args);
            }
        }
    }
}
