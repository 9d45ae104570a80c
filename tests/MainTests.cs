using System;
using System.Linq;
using Fensalix.Bg;
using Fensalix.Character;
using Fensalix.Prop;
using Fensalix.UserData;
using Fensalix.UserData.Model;
using HeavisideCreations;
using HeavisideCreations.Asset;
using UnityEngine;
using Xunit;
using static Fensalix.Recollection.Model.RecollectionProgressType;

namespace Fensalix.Tests
{
    /// <summary>The Main scene and the game cycle, played from the title or started directly.</summary>
    public sealed class MainTests
    {
        const string c_Select = "思い出す日を選ぶ";
        const string c_TalkWaits = "[Tab] スマートフォン";
        const string c_Car = "[audio] play Sound/Se/Common/car";

        /// <summary>Saves slot 0 through the game's own manager: these recollections completed, the previous one cleared.</summary>
        static void Save(int previous, bool repeated, bool startsWithPresentDay, params int[] completed)
        {
            MasterData.Initializer.Initialize();
            var userData = new UserData.UserData(DateTime.Now);
            foreach (var id in completed) userData.ModifiableRecollectionProgressCollection.SetProgress(id, Completed);
            userData.ModifiablePresentDayPlayData.SetPreviousRecollection(previous, true, repeated);
            userData.ModifiablePresentDayPlayData.SetStartsWithPresentDay(startsWithPresentDay);
            var manager = new UserDataManager();
            manager.LoadMetaData();
            manager.SaveUserData(0, userData);
        }

        static IUserData Saved()
        {
            var manager = new UserDataManager();
            manager.LoadMetaData();
            return manager.LoadUserData(0);
        }

        /// <summary>Plays on until the screen shows the text, answering each conversation that waits for input with Return.</summary>
        static void Advance(GameHarness game, string text, float maxSeconds = 120f)
        {
            for (float t = 0; !game.Screen.Contains(text); t += 0.25f)
            {
                if (t > maxSeconds) throw new TimeoutException($"'{text}' not shown. Screen:\n{game.Screen}");
                if (game.Screen.Contains(c_TalkWaits)) game.Press(KeyCode.Return, 0.25f);
                else game.Run(0.25f);
            }
        }

        static string Focused(GameHarness game) => Engine.ScreenLines().FirstOrDefault(l => l.StartsWith("> "));

        /// <summary>Starts the title with a save in slot 0 and continues it.</summary>
        static GameHarness Continue(int previous, bool repeated, bool startsWithPresentDay, params int[] completed)
        {
            var game = new GameHarness();
            Save(previous, repeated, startsWithPresentDay, completed);
            game.Start("Title");
            game.WaitFor("> つづきから");
            game.Press(KeyCode.Return);
            return game;
        }

        [Fact]
        public void NewGamePlaysTheOpeningThenTheSelectPhoneOffersTheCoffeeRecollection()
        {
            using var game = new GameHarness("Title");
            game.WaitFor("> はじめから");
            game.Press(KeyCode.Return);
            game.WaitFor("2024.07.26 05:27 PM (JST)");
            Advance(game, "Background: NightForInitial");
            // The present day after the opening has no reception: the phone opens without any input.
            game.WaitFor(c_Select, 5f);
            Assert.StartsWith("> 4/2", Focused(game));
            var saved = Saved();
            Assert.Equal(Completed, saved.RecollectionProgressCollection.GetProgress(48000));
            Assert.Equal(48000, saved.PresentDayPlayData.PreviousRecollectionId);
            Assert.True(saved.PresentDayPlayData.IsPreviousRecollectionCleared);
        }

        [Fact]
        public void ChosenRecollectionPlaysIsSavedAndTheNextPassOffersWhatItUnlocked()
        {
            using var game = Continue(40300, false, false, 48000, 40200, 40300);
            Advance(game, c_Select);
            Assert.StartsWith("> 4/4", Focused(game));
            game.Press(KeyCode.Return);
            game.WaitFor("2020.04.04 Day/Gradation1");
            Advance(game, "2024.07.27 Day/Gradation7");
            var saved = Saved();
            Assert.Equal(Completed, saved.RecollectionProgressCollection.GetProgress(40400));
            Assert.Equal(40400, saved.PresentDayPlayData.PreviousRecollectionId);
            Assert.True(saved.PresentDayPlayData.IsPreviousRecollectionCleared);
            Assert.False(saved.PresentDayPlayData.IsPreviousRecollectionRepeated);
            Assert.True(saved.PresentDayPlayData.StartsWithPresentDay);
            Advance(game, c_Select);
            Assert.StartsWith("> 4/9", Focused(game));
        }

        [Fact]
        public void ContinuePlaysThePresentDayWithReceptionThenTheSelectPhone()
        {
            using var game = Continue(40200, false, true, 48000, 40200);
            game.WaitFor("Background: NightForInitial");
            game.WaitFor(c_TalkWaits);
            Assert.DoesNotContain("2024.07.27", game.Screen);
            Advance(game, c_Select);
            Assert.StartsWith("> 4/3", Focused(game));
        }

        [Fact]
        public void FirstClearOfTheFinalRecollectionPlaysTheEndingThenRepeatDaysFollow()
        {
            using var game = Continue(40400, false, false, 48000, 40200, 40300, 40400, 40500);
            Advance(game, c_Select);
            Assert.StartsWith("> 4/9", Focused(game));
            game.Press(KeyCode.Return);
            game.WaitFor("2020.04.09");
            Advance(game, "STAFF ROLL");
            Advance(game, "> つづきから");
            Assert.Equal(Completed, Saved().RecollectionProgressCollection.GetProgress(48001));
            game.Press(KeyCode.Return);
            game.WaitFor("Background: NightForRepeat");
        }

        [Fact]
        public void RepeatedFinalRecollectionLeadsToAnotherDayNotTheEnding()
        {
            // The ending would finish the cycle and return to the title; a repeat goes on to the phone offering 40109 again.
            using var game = Continue(40109, true, true, 48000, 40200, 40300, 40400, 40500, 40109);
            Advance(game, c_Select);
            Assert.StartsWith("> 4/9", Focused(game));
        }

        [Fact]
        public void MainStartedDirectlyOpensTheSelectPhone()
        {
            using var game = new GameHarness("Main");
            game.WaitFor(c_Select, 3f);
            Assert.Contains("Background: NightForInitial", game.Screen);
        }

        [Fact]
        public void CarsPassWithTheirSoundUntilTheBackgroundPauses()
        {
            using var game = new GameHarness("Main");
            game.Run(45f);
            Assert.True(game.Log.Count(l => l.StartsWith(c_Car)) >= 2);
            Assert.True(UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Car(")) <= 1);
            ServiceLocator.Resolve<IBgManager>().Pause();
            int passed = game.Log.Count(l => l.StartsWith(c_Car));
            game.Run(45f);
            Assert.Equal(passed, game.Log.Count(l => l.StartsWith(c_Car)));
        }

        [Theory]
        [InlineData("Counter1", 0f, 1f)]
        [InlineData("Chair0", -1f, -1f)]
        [InlineData("Chair2", 1f, -1f)]
        public void TalkPositionIdsNameTheClerkAndChairPositions(string positionId, float x, float z)
        {
            Assert.Equal(new Vector3(x, 0f, z), CharacterPositionFactory.CreatePosition(positionId).Position);
        }

        [Fact]
        public async System.Threading.Tasks.Task CharactersAndPropsAreFoundRemovedAndPausedByName()
        {
            using var game = new GameHarness("Main");
            game.Run(2f);
            var characters = UnityEngine.Object.FindObjectsOfType<CharacterCollection>().Single();
            var customer = await characters.PopCharacterAsync(Character.Test.FakeDataFactory.GetCharacterMaster(9));
            Assert.Same(customer, characters.GetCharacterFromPersonIndex(9));
            characters.Pause();
            var late = await characters.PopCharacterAsync(Character.Test.FakeDataFactory.GetCharacterMaster(1));
            Assert.Equal(0f, late.Animator.speed);
            characters.RemoveCharacter(customer);
            Assert.Null(characters.GetCharacterFromPersonIndex(9));
            Assert.Throws<ArgumentException>(() => CharacterPositionFactory.CreatePosition("Sofa"));

            var props = (IControllablePropCollection)ServiceLocator.Resolve<IPropCollection>();
            var mill = await ServiceLocator.Resolve<IAssetLoader>().InstantiateAsync("Prop/Coffee/Mill");
            props.RegisterProp("Mill", mill);
            props.GetProp<IMill>("Mill").SetPowder(true);
            game.Run(0.1f);
            Assert.Contains("Mill: ground coffee", game.Screen);
            props.Pause();
            Assert.Equal(0f, props.GetProp<IAnimatableProp>("Mill").Animator.speed);
            props.DisposeProp("Mill");
            game.Run(0.1f);
            Assert.DoesNotContain("Mill:", game.Screen);
            Assert.Null(props.GetProp<IMill>("Mill"));
        }
    }
}
