/*
 * Plays the game cycle end to end through a harness. Each test starts either from the title or
 * from a save built with the given recollections completed. It presses keys and waits for screen
 * text, then checks the focused phone row and what was saved. The tests cover the new-game
 * opening, a chosen recollection being saved and unlocking the next one, continuing into a present
 * day with reception, the ending on a first clear of the 4/9 day, a repeated final recollection,
 * and background cars stopping when the background pauses.
 */
using System.Linq;
using Fensalix.Bg;
using HeavisideCreations;
using UnityEngine;
using Xunit;
using static Fensalix.Recollection.Model.RecollectionProgressType;

namespace Fensalix.Tests
{
    /// <summary>The Main scene and the game cycle, played from the title.</summary>
    public sealed class MainTests
    {
        /// <summary>
        /// Heading text of the recollection select phone; tests wait on it to know the phone is
        /// open.
        /// </summary>
        const string c_Select = "思い出す日を選ぶ";
        /// <summary>
        /// Log prefix written each time a car sound plays; lines are counted by prefix, not matched
        /// whole.
        /// </summary>
        const string c_Car = "[audio] play Sound/Se/Common/car";

        [Fact]
        public void NewGamePlaysTheOpeningThenTheSelectPhoneOffersTheCoffeeRecollection()
        {
            using var game = new GameHarness("Title");
            game.WaitFor("> はじめから");
            game.Press(KeyCode.Return);
            // The opening's first date line must show before advancing to the night background.
            game.WaitFor("2024.07.26 05:27 PM (JST)");
            game.Advance("Background: NightForInitial");
            // The present day after the opening has no reception: the phone opens without any input.
            game.WaitFor(c_Select, 5f);
            // With the opening counted as 48000 completed, the phone focuses the 4/2 row, which is
            // 40200.
            Assert.StartsWith("> 4/2", game.Focused);
            var saved = game.Saved();
            // The opening is saved as recollection 48000, completed and cleared, so a later
            // Continue resumes after it.
            Assert.Equal(Completed, saved.RecollectionProgressCollection.GetProgress(48000));
            Assert.Equal((48000, true), (saved.PresentDayPlayData.PreviousRecollectionId, saved.PresentDayPlayData.IsPreviousRecollectionCleared));
        }

        [Fact]
        public void ChosenRecollectionPlaysIsSavedAndTheNextPassOffersWhatItUnlocked()
        {
            using var game = new GameHarness();
            // 48000, 40200 and 40300 completed; by the unlock pass in ModelTests this leaves
            // 40400, the 4/4 row, as the one on offer.
            game.Continue(game.Cleared(48000, 40200, 40300));
            game.Advance(c_Select);
            Assert.StartsWith("> 4/4", game.Focused);
            game.Press(KeyCode.Return);
            game.WaitFor("2020.04.04 Day/Gradation1");
            // Reaching the 2024 day card shows the recollection leads back into the present day,
            // which StartsWithPresentDay records.
            game.Advance("2024.07.27 Day/Gradation7");
            var saved = game.Saved();
            var played = saved.PresentDayPlayData;
            Assert.Equal(Completed, saved.RecollectionProgressCollection.GetProgress(40400));
            Assert.Equal((40400, true, false, true), (played.PreviousRecollectionId, played.IsPreviousRecollectionCleared,
                played.IsPreviousRecollectionRepeated, played.StartsWithPresentDay));
            game.Advance(c_Select);
            // Completing 40400 opens 40109, whose row is 4/9.
            Assert.StartsWith("> 4/9", game.Focused);
        }

        [Fact]
        public void ContinuePlaysThePresentDayWithReceptionThenTheSelectPhone()
        {
            using var game = new GameHarness();
            // A cleared 40200 as the previous recollection gives a present day that opens with
            // reception instead of going straight to the phone.
            game.Continue(game.Cleared(48000, 40200));
            game.WaitFor("Background: NightForInitial");
            game.WaitFor("[Tab] スマートフォン");
            // No present-day date card is played on this path.
            Assert.DoesNotContain("2024.07.27", game.Screen);
            game.Advance(c_Select);
            Assert.StartsWith("> 4/3", game.Focused);
        }

        [Fact]
        public void FirstClearOfTheFinalRecollectionPlaysTheEndingThenRepeatDaysFollow()
        {
            using var game = new GameHarness();
            // Every recollection before 40109 is complete, so choosing 4/9 is its first clear.
            game.Continue(game.Cleared(48000, 40200, 40300, 40500, 40400));
            game.Advance(c_Select);
            Assert.StartsWith("> 4/9", game.Focused);
            game.Press(KeyCode.Return);
            game.WaitFor("2020.04.09");
            game.Advance("STAFF ROLL");
            game.Advance("> つづきから");
            // The ending is saved as 48001 completed before the title returns; continuing then
            // starts on the repeat night background.
            Assert.Equal(Completed, game.Saved().RecollectionProgressCollection.GetProgress(48001));
            game.Press(KeyCode.Return);
            game.WaitFor("Background: NightForRepeat");
        }

        [Fact]
        public void RepeatedFinalRecollectionLeadsToAnotherDayNotTheEnding()
        {
            // The ending would finish the cycle and return to the title; a repeat goes on to the phone offering 40109 again.
            using var game = new GameHarness();
            var data = game.Cleared(48000, 40200, 40300, 40400, 40500, 40109);
            // Marks 40109 as the previous recollection, cleared and repeated, so the next day is
            // treated as a repeat.
            data.ModifiablePresentDayPlayData.SetPreviousRecollection(40109, true, true);
            game.Continue(data);
            game.Advance(c_Select);
            Assert.StartsWith("> 4/9", game.Focused);
        }

        [Fact]
        public void CarsPassWithTheirSoundUntilTheBackgroundPauses()
        {
            using var game = new GameHarness("Main");
            // 45 seconds of Main must pass at least two cars, while at most one car object exists
            // at any moment.
            game.Run(45f);
            Assert.True(game.Log.Count(l => l.StartsWith(c_Car)) >= 2);
            Assert.True(Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Car(")) <= 1);
            // After the pause the car sound count must stay the same over another 45 seconds.
            ServiceLocator.Resolve<IBgManager>().Pause();
            int passed = game.Log.Count(l => l.StartsWith(c_Car));
            game.Run(45f);
            Assert.Equal(passed, game.Log.Count(l => l.StartsWith(c_Car)));
        }
    }
}
