/*
 * Plays conversations through the title and Main scenes, then tests TalkController directly with
 * stub topic conditions. NewGame reaches the opening's first line. ContinueAfterCoffee reaches the
 * present-day talk after a cleared 40200 with the given topic flags. Both return a harness that
 * the test disposes. The direct tests build a present-day context for 40200 and check which
 * condition kinds let a topic play, and how topics are ordered, limited to one play and flagged.
 */
using System.Collections.Generic;
using System.Linq;
using Fensalix.Talk.Controller;
using Fensalix.Talk.Controller.Test;
using UnityEngine;
using Xunit;

namespace Fensalix.Tests
{
    /// <summary>Conversations played in the Main scene from the title, and the topic choice rules.</summary>
    public sealed class TalkTests
    {
        const string c_Hello = "常連客: はじめまして。", c_Ask = "マスター: 何をお飲みになりますか？";
        const string c_Cleared = "常連客: あの日のこと、ちゃんと思い出せました。", c_Chat = "マスター: また、いつでもどうぞ。";

        static GameHarness NewGame()
        {
            var game = new GameHarness("Title");
            game.WaitFor("> はじめから");
            game.Press(KeyCode.Return);
            // The opening may take up to 60 seconds of game time before its first line.
            game.WaitFor(c_Hello, 60f);
            return game;
        }

        /// <summary>Continues after a cleared 40200 that leads into the present day, with these topic flags, past the reception.</summary>
        static GameHarness ContinueAfterCoffee(IReadOnlyDictionary<int, int> topicFlags)
        {
            var game = new GameHarness();
            var data = game.Cleared(48000, 40200);
            data.SetTopicFlags(topicFlags);
            game.Continue(data);
            // The reception greeting comes first; Return moves on to the visitor's order line.
            game.WaitFor("マスター: いらっしゃいませ。今夜はどの思い出を？", 60f);
            game.Press(KeyCode.Return);
            game.WaitFor("来客: いつものを、お願いします。");
            // The longer press waits into the first topic after the order.
            game.Press(KeyCode.Return, 2f);
            return game;
        }

        [Fact]
        public void OpeningShowsItsLinesInOrderAndWaitsForDecide()
        {
            using var game = NewGame();
            Assert.Contains("[Tab] スマートフォン", game.Screen);
            // Ten seconds without input do not move the line on; it waits for decide.
            game.Run(10f);
            Assert.Contains(c_Hello, game.Screen);
            Assert.DoesNotContain(c_Ask, game.Screen);
            game.Press(KeyCode.Return);
            Assert.Contains(c_Ask, game.Screen);
            Assert.DoesNotContain(c_Hello, game.Screen);
        }

        [Fact]
        public void ChoiceSetsTheFlagThatTheNextTopicTests()
        {
            using var game = NewGame();
            // Two decides reach the choice; picking the second option sets the flag the next topic
            // tests, so a different reply follows.
            game.Press(KeyCode.Return, KeyCode.Return);
            Assert.Contains("> コーヒー", game.Screen);
            game.Press(KeyCode.DownArrow, KeyCode.Return);
            Assert.Contains("常連客: 紅茶を、温かいので。", game.Screen);
            game.Press(KeyCode.Return, 3f);
            Assert.DoesNotContain("常連客", game.Screen);
        }

        [Fact]
        public void NonRepeatTopicDoesNotPlayTwice()
        {
            Dictionary<int, int> savedFlags;
            // With no topic flags, the cleared topic plays first.
            using (var game = ContinueAfterCoffee(new Dictionary<int, int>()))
            {
                Assert.Contains(c_Cleared, game.Screen);
                game.Press(KeyCode.Return);
                Assert.Contains(c_Chat, game.Screen);
                game.Press(KeyCode.Return);
                game.WaitFor("思い出す日を選ぶ");
                // Deciding in the select phone ends the day, and the flags are saved with it.
                game.Press(KeyCode.Return, 2f);
                savedFlags = game.Saved().TopicFlags.ToDictionary(pair => pair.Key, pair => pair.Value);
            }
            // The played cleared topic (record 1) and the repeatable chat (record 3) are marked.
            Assert.Equal(new Dictionary<int, int> { { 1, 1 }, { 3, 1 } }, savedFlags);
            // The same save with the saved flags skips the non-repeat cleared topic and opens on
            // the chat.
            using (var game = ContinueAfterCoffee(savedFlags))
            {
                Assert.Contains(c_Chat, game.Screen);
                Assert.DoesNotContain(c_Cleared, game.Screen);
            }
        }

        [Fact]
        public void SmartPhoneKeyOpensThePhoneDuringAConversation()
        {
            using var game = NewGame();
            game.Press(KeyCode.Tab);
            Assert.Contains("> セーブ", game.Screen);
            game.Press(KeyCode.Return);
            Assert.Contains(c_Hello, game.Screen);
            // Two Escapes close the phone and return to the same line, which still waits for
            // decide.
            game.Press(KeyCode.Escape, KeyCode.Escape);
            Assert.DoesNotContain("> セーブ", game.Screen);
            game.Press(KeyCode.Return);
            Assert.Contains(c_Ask, game.Screen);
        }

        [Fact]
        public void MessageLogHoldsTheLines()
        {
            using var game = NewGame();
            game.Press(KeyCode.Return, KeyCode.Tab);
            // Five downs reach the message log entry.
            for (var i = 0; i < 5; i++) game.Press(KeyCode.DownArrow);
            game.Press(KeyCode.Return);
            Assert.Equal(new[] { c_Hello, c_Ask }, game.Rows("会話ログ").Select(line => line.TrimStart('>', ' ')));
        }

        /// <summary>
        /// Present-day context for 40200 with the given person index; the condition cases below
        /// show it as cleared, not repeated and at 50 percent unlocked.
        /// </summary>
        static IConversationContext Present(int personIndex = 0) =>
            TalkControllerFactory.CreatePresentConversationContext(40200, personIndex, true, false, 50);

        /// <summary>
        /// An absent general flag counts as 0, so {4,0} matches; 50 passes but 51 does not, so the
        /// percentage is a minimum; an unknown kind never plays.
        /// </summary>
        [Theory]
        [InlineData(ConditionType.GeneralFlag, new[] { 3, 1 }, true)]
        [InlineData(ConditionType.GeneralFlag, new[] { 3, 2 }, false)]
        [InlineData(ConditionType.GeneralFlag, new[] { 4, 0 }, true)]
        [InlineData(ConditionType.TopicFlag, new[] { 7, 1 }, true)]
        [InlineData(ConditionType.PreviousRecollectionId, new[] { 40200 }, true)]
        [InlineData(ConditionType.PreviousRecollectionCleared, new[] { 1 }, true)]
        [InlineData(ConditionType.PreviousRecollectionRepeated, new[] { 0 }, true)]
        [InlineData(ConditionType.UnlockedPercentage, new[] { 50 }, true)]
        [InlineData(ConditionType.UnlockedPercentage, new[] { 51 }, false)]
        [InlineData((ConditionType)99, new int[0], false)]
        public void ConditionKindsDecideWhetherATopicPlays(ConditionType type, int[] args, bool plays)
        {
            // General flag 3 and topic flag 7 are both 1; the stub is placed in situation 2, the
            // one the present context matches.
            var controller = new TalkController(Present(), new[] { new SingleTopicConditionStub("T", type, args) { SituationIndex = 2 } },
                new Dictionary<int, int> { { 3, 1 } }, new Dictionary<int, int> { { 7, 1 } });
            // PopNextTopic returns null when no topic qualifies.
            Assert.Equal(plays, controller.PopNextTopic() != null);
        }

        [Fact]
        public void TopicsPlayByPriorityOncePerConversationAndAddToTheGivenFlags()
        {
            var conditions = new ITopicConditionMaster[]
            {
                new TopicConditionStub("Low") { SituationIndex = 2, Priority = 1, IsRepeat = true },
                new TopicConditionStub("PlayedBefore") { SituationIndex = 2, Priority = 9 },
                new TopicConditionStub("High") { SituationIndex = 2, Priority = 5 },
                new TopicConditionStub("OtherSituation") { SituationIndex = 1, Priority = 9 },
            };
            // Flags are keyed by each condition's position: Low (0) was played before but repeats,
            // PlayedBefore (1) does not, so it is skipped; key 9 matches no condition.
            var topicFlags = new Dictionary<int, int> { { 0, 1 }, { 1, 1 }, { 9, 4 } };
            var controller = new TalkController(Present(), conditions, null, topicFlags);
            // High comes before Low by priority, each plays only once per conversation, and the
            // third pop is null.
            Assert.Equal(new[] { "High", "Low", null }, new[] { controller.PopNextTopic(), controller.PopNextTopic(), controller.PopNextTopic() }.Select(c => c?.TopicId));
            // Playing High adds flag 2; the existing flags keep their values.
            Assert.Equal(new Dictionary<int, int> { { 0, 1 }, { 1, 1 }, { 2, 1 }, { 9, 4 } }, controller.TopicFlags);
            // The caller's dictionary still has three entries, so the controller works on its own
            // copy.
            Assert.Equal(3, topicFlags.Count);
            // Null general flags come back as an empty dictionary.
            Assert.Empty(controller.GeneralFlags);
            // Another opponent or recollection matches none of them.
            Assert.Null(new TalkController(Present(1), conditions, null, null).PopNextTopic());
            Assert.Null(new TalkController(TalkControllerFactory.CreateSituationConversationContext(TalkSituation.Talk, 0, 48000), conditions, null, null).PopNextTopic());
        }
    }
}
