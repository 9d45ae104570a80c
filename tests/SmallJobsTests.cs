using System;
using System.IO;
using System.Linq;
using Fensalix.UserData;
using HeavisideCreations;
using HeavisideCreations.Sound;
using UnityEngine;
using Xunit;
using static Fensalix.Recollection.Model.RecollectionProgressType;

namespace Fensalix.Tests
{
    /// <summary>Pause, fast-forward, the trial ending, the empty scene and the Steam achievements.</summary>
    public sealed class SmallJobsTests
    {
        const string c_TalkWaits = "[LeftShift] ";
        const string c_SteamId = "76561198000000001";

        /// <summary>Starts Main directly and chooses the first recollection, whose conversation then waits for input.</summary>
        static GameHarness Conversation()
        {
            var game = new GameHarness("Main");
            game.WaitFor("思い出す日を選ぶ");
            game.Press(KeyCode.Return);
            game.WaitFor(c_TalkWaits);
            return game;
        }

        /// <summary>
        /// Saves slot 0 through the game's own manager (these recollections completed, the last one played and cleared,
        /// these skill rows learned once each) and continues it from the title.
        /// </summary>
        static GameHarness Continue(bool steam, int[] completed, params int[] learned)
        {
            var game = new GameHarness(steam: steam);
            MasterData.Initializer.Initialize();
            var userData = new UserData.UserData(DateTime.Now);
            foreach (var id in completed) userData.ModifiableRecollectionProgressCollection.SetProgress(id, Completed);
            foreach (var index in learned) userData.ModifiableCoffeeSkillStatus.LearnSkill(index);
            userData.ModifiablePresentDayPlayData.SetPreviousRecollection(completed[^1], true, false);
            userData.ModifiablePresentDayPlayData.SetStartsWithPresentDay(false);
            var manager = new UserDataManager();
            manager.LoadMetaData();
            manager.SaveUserData(0, userData);
            game.Start("Title");
            game.WaitFor(steam ? "> Continue" : "> つづきから");
            game.Press(KeyCode.Return);
            return game;
        }

        /// <summary>Plays on until the screen shows the text, answering each conversation that waits with Return.</summary>
        static void Advance(GameHarness game, string text)
        {
            for (float t = 0; !game.Screen.Contains(text); t += 0.25f)
            {
                if (t > 120f) throw new TimeoutException($"'{text}' not shown. Screen:\n{game.Screen}");
                if (game.Screen.Contains(c_TalkWaits)) game.Press(KeyCode.Return, 0.25f);
                else game.Run(0.25f);
            }
        }

        [Fact]
        public void PauseKeyShowsThePauseViewAndStopsGameTimeUntilPressedAgain()
        {
            using var game = Conversation();
            game.Press(KeyCode.P);
            Assert.Contains("Pause", Engine.ScreenLines());
            float time = Time.time;
            game.Run(2f);
            Assert.Equal(time, Time.time);
            game.Press(KeyCode.P);
            Assert.DoesNotContain("Pause", Engine.ScreenLines());
            Assert.True(Time.time > time);
        }

        [Fact]
        public void PauseKeyDoesNothingOnceMainIsLeft()
        {
            using var game = new GameHarness("Main");
            game.Start("Title");
            game.WaitFor("> はじめから");
            game.Press(KeyCode.P);
            Assert.DoesNotContain("Pause", Engine.ScreenLines());
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void HoldingR1WhileTheConversationWaitsRunsTimeFiveTimesFaster()
        {
            using var game = Conversation();
            Assert.Contains("[LeftShift] 早送り", game.Screen);
            float time = Time.time;
            game.Hold(KeyCode.LeftShift, 1f);
            Assert.InRange(Time.time - time, 4.8f, 5f);
            Assert.Contains(">> x5", game.Screen);
            Assert.DoesNotContain("[LeftShift] 早送り", game.Screen);
            game.Run(0.1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain(">> x5", game.Screen);
            Assert.Contains("[LeftShift] 早送り", game.Screen);
        }

        [Fact]
        public void TrialEndingFadesInThenItsRowStopsTheMusicAndReturnsToTheTitle()
        {
            using var game = new GameHarness();
            game.Start("TrialEnding", 0.5f);
            Assert.DoesNotContain("> 戻る", game.Screen);
            ServiceLocator.Resolve<ISoundPlayer>().PlayBgm("BensoundRomantic01");
            game.WaitFor("> 戻る", 2f);
            Assert.Equal(0f, UnityEngine.Object.FindObjectsOfType<CanvasGroup>().Single(c => c.name == "Fader").alpha);
            game.Press(KeyCode.Return, 2.5f);
            Assert.Contains("[audio] stop BensoundRomantic01 on Channel0", game.Log);
            game.WaitFor("はじめから", 5f);
        }

        [Fact]
        public void EmptySceneGoesToTheTitle()
        {
            using var game = new GameHarness("Empty");
            game.WaitFor("> はじめから", 5f);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ClearingTheAchievementRecollectionSetsItsAchievementOnlyUnderSteam(bool steam)
        {
            using var game = Continue(steam, new[] { 48000, 40200, 40300, 40500, 40400 });
            Advance(game, "> 4/9");
            game.Press(KeyCode.Return);
            Advance(game, "STAFF ROLL");
            Assert.Equal(steam, game.Log.Contains("[steam] achievement RECOLLECTION_CLEARED_40109 unlocked"));
            Assert.Equal(steam, game.Log.Any(l => l.StartsWith("[steam] achievement")));
            Assert.Equal(steam, Directory.Exists(Path.Combine(game.DataPath, c_SteamId)));
        }

        /// <summary>A won coffee round under Steam: learning the last skill below its max level completes the skills.</summary>
        [Theory]
        [InlineData(true, 0, 0, 0, 1, 1)]
        [InlineData(false, 0, 0, 0)]
        public void CoffeeRoundThatMaxesTheLastSkillSetsTheSkillAchievement(bool achieved, params int[] learned)
        {
            using var game = Continue(true, new[] { 48000 }, learned);
            Advance(game, "> 4/2");
            game.Run(1f);
            game.Press(KeyCode.Return);
            Advance(game, "Choose the beans");
            game.Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);
            game.WaitFor("Pre-infusion 0.0 ml");
            game.Hold(KeyCode.Return, 2f);
            game.WaitFor("Pouring 0.0 ml");
            game.Hold(KeyCode.Return, 6f);
            Advance(game, "Choose a skill to learn");
            game.Press(KeyCode.Return);
            Advance(game, "Choose a day to recall");
            Assert.Equal(achieved, game.Log.Contains("[steam] achievement COFFEE_SKILL_MAX unlocked"));
        }
    }
}
