/*
 * Plays recollection 40200 from a save through GameHarness, choosing a bean row, a scoop count and
 * two hold times, then checks the save the game writes. The first case is expected to clear the
 * recollection and the second to fail it. The other two tests call CoffeeController's accuracy and
 * taste helpers and CoffeeState's skill offer directly, after initializing master data themselves.
 */
using System;
using System.Linq;
using Fensalix.Coffee.Controller;
using Fensalix.Coffee.Model;
using Fensalix.Day;
using Fensalix.Recollection.Model;
using Fensalix.UserData.Model;
using HeavisideCreations;
using HeavisideCreations.Message;
using UnityEngine;
using Xunit;
using static Fensalix.Recollection.Model.RecollectionProgressType;

namespace Fensalix.Tests
{
    /// <summary>The coffee round of recollection 40200, played from a save, and the rules it rests on.</summary>
    public sealed class CoffeeTests
    {
        /// <summary>
        /// From a save with the opening done: picks 4/2, the bean row and scoop count, holds decide for each
        /// pouring step and looks at the phone's coffee log between the two steps.
        /// </summary>
        [Theory]
        [InlineData(1, 2, 2f, 6f, true)]
        [InlineData(0, 1, 0.1f, 0.1f, false)]
        public void PoursDecideTheRecollectionWhoseWinTeachesTheChosenSkillAndTheLogIsSaved(int beanRow, int scoops, float preInfusion, float pouring, bool cleared)
        {
            using var game = new GameHarness();
            // Advance answers each waiting conversation until 4/2 is the focused row.
            game.Continue(game.Cleared(48000));
            game.Advance("> 4/2");
            game.Press(KeyCode.Return);
            game.Advance("豆を選んでください");
            Assert.Contains("豆2 品質2.5", game.Screen);

            // The cursor starts on the first bean row, so beanRow presses select the wanted row.
            // The scoop list starts at one, so scoops - 1 presses pick the count.
            for (var i = 0; i < beanRow; i++) game.Press(KeyCode.DownArrow);
            game.Press(KeyCode.Return);
            for (var i = 1; i < scoops; i++) game.Press(KeyCode.DownArrow);
            game.Press(KeyCode.Return);
            game.WaitFor("Mill: ground coffee");
            game.WaitFor("蒸らし 0.0ml");
            // Holding Return for that many seconds pours the pre-infusion.
            game.Hold(KeyCode.Return, preInfusion);
            game.WaitFor("抽出 0.0ml");
            // Tab opens the phone, and two downs and Return open its coffee log. The log must show
            // the cup in progress, with the bean row shown one-based.
            game.Press(KeyCode.Tab, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Assert.Contains($"淹れている途中: 豆{beanRow + 1} {scoops}杯", game.Screen);
            // Two presses of Escape close the phone before the pouring hold.
            game.Press(KeyCode.Escape, KeyCode.Escape);
            game.Hold(KeyCode.Return, pouring);
            game.WaitFor("Cup: coffee");
            var chosen = new string[0];
            if (cleared)
            {
                Assert.Contains("できあがり 品質2.50", game.Screen);
                game.Advance("習得するスキルを選んでください");
                // The learned skill name is the focused row without its marker, up to the colon.
                chosen = new[] { game.Focused.Substring(2).Split(':')[0] };
                game.Press(KeyCode.Return);
            }
            game.Advance("思い出す日を選ぶ");

            var saved = game.Saved();
            Assert.Equal(cleared, saved.RecollectionProgressCollection.GetProgress(40200) == Completed);
            Assert.Equal(cleared, saved.PresentDayPlayData.IsPreviousRecollectionCleared);
            // The coffee skill level rises from 1 to 2 only on a clear.
            Assert.Equal(cleared ? 2 : 1, saved.CoffeeSkillStatus.Level);
            // The enabled skills, named through the message table by id and level, must be exactly
            // the chosen one, and the levels must sum to one per skill learned.
            Assert.Equal(chosen, saved.GetEnableSkillRecords()
                .Select(p => ServiceLocator.Resolve<IMessageManager>().Get($"MID_COFFEE_SKILL_NAME_{p.Record.Id}_{p.Level}")));
            Assert.Equal(chosen.Length, saved.CoffeeSkillStatus.SkillLevels.Values.Sum());
            var log = saved.CoffeeLogs.Single();
            Assert.Equal((beanRow, scoops), (log.CoffeeBeanIndex, log.ScoopedAmount));
            // The log keeps the pour as elapsed time and mean water amount. Their product over 10
            // must give back the held seconds to one decimal, for example 6 in the cleared case.
            Assert.Equal(pouring, log.PouringResult.ElapsedTime * log.PouringResult.WaterAmountAverage / 10f, 1);
        }

        /// <summary>Cup quality from the bean at its level and the three amounts, and whether 40200 clears with it.</summary>
        [Theory]
        [InlineData(1, 0, 2, 18f, 66f, 2.4167f, true)]
        [InlineData(1, 0, 3, 30f, 90f, 1.875f, false)]
        [InlineData(1, 3, 1, 0f, 0f, 1.8083f, false)]
        [InlineData(0, 0, 2, 50f, 150f, 1.3333f, false)]
        public void TasteScalesTheBeanByTheMeanAccuracyAndOnlyGoodPoursClear(int bean, int level, int scoops, float preInfusion, float pouring,
            float quality, bool cleared)
        {
            using var game = new GameHarness();
            MasterData.Initializer.Initialize();
            var master = CoffeeBeanMasterDataUtil.FakeBeanData.GetInstance().Masters[bean].GetMaster(level);
            // Each accuracy compares an amount with its target: 2 scoops, 20 for pre-infusion and
            // 60 for pouring.
            var taste = CoffeeController.GetTaste(master, CoffeeController.GetAccuracy(scoops, 2f),
                                                  CoffeeController.GetAccuracy(preInfusion, 20f), CoffeeController.GetAccuracy(pouring, 60f));
            // For example, bean 1 at level 0 with 2 scoops, 18 and 66 gives quality 2.4167, which
            // clears; level 3 with both amounts at 0 gives 1.8083, which does not.
            Assert.Equal(quality, taste.Quality, 3);
            // Body must be scaled by the same factor as quality.
            Assert.Equal(taste.Quality / master.Quality, taste.Body / master.Body, 3);
            var day = new RecollectionDay(new DayArgs(), RecollectionMasterDataUtil.GetMasterDictionary()[40200], RecollectionDay.Type.Normal);
            Assert.Equal(cleared, day.IsCoffeeCleared(taste));
        }

        /// <summary>Skill records at their max level are never offered; the others are, each once.</summary>
        [Theory]
        [InlineData("", "S01 S02 S03")]
        [InlineData("0:2 1:1", "S01 S02 S03")]
        [InlineData("0:3 1:2 2:1", "")]
        public void OfferedSkillsAreTheRecordsBelowTheirMaxLevel(string learned, string offered)
        {
            using var game = new GameHarness();
            MasterData.Initializer.Initialize();
            // Parses "id:level" pairs into the map of learned levels.
            var levels = learned.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split(':'))
                                .ToDictionary(x => int.Parse(x[0]), x => int.Parse(x[1]));
            // The offered ids are sorted before joining, so the order they are returned in does
            // not matter. The third case expects none offered, so those levels are at their
            // records' maximum.
            Assert.Equal(offered, string.Join(" ", CoffeeState.GetOfferedSkillRecords(levels).Select(r => r.Id).OrderBy(id => id)));
        }
    }
}
