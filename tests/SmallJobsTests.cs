/*
 * Covers short game behaviours through the harness: the pause key and game time, fast-forward
 * while a key is held, and the trial ending's fade and return row. It also covers the cancelling
 * of overlapping music requests through a slowed asset loader, the empty scene's move to the
 * title, and Steam achievements after a recollection clear or a coffee round. The Continue helper
 * builds the save that the achievement tests start from. Time is checked through Time.time and
 * Time.timeScale; sound and Steam effects are checked through the harness log.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Sound;
using UniRx;
using UnityEngine;
using Xunit;

namespace Fensalix.Tests
{
    /// <summary>Pause, fast-forward, music requests, the trial ending, the empty scene and the Steam achievements.</summary>
    public sealed class SmallJobsTests
    {
        /// <summary>
        /// Folder name expected under the data path only when the harness runs with Steam.
        /// </summary>
        const string c_SteamId = "76561198000000001";

        /// <summary>Continues a save with these recollections completed and these skill rows learned once each.</summary>
        static GameHarness Continue(bool steam, int[] completed, params int[] learned)
        {
            var game = new GameHarness(steam: steam);
            var data = game.Cleared(completed);
            // Each index learns its row once, so a repeated index learns that row again.
            foreach (var index in learned) data.ModifiableCoffeeSkillStatus.LearnSkill(index);
            game.Continue(data);
            return game;
        }

        [Fact]
        public void PauseKeyShowsThePauseViewAndStopsGameTimeUntilPressedAgain()
        {
            using var game = new GameHarness();
            game.StartConversation();
            game.Press(KeyCode.P);
            Assert.Contains("Pause", Engine.ScreenLines());
            float time = Time.time;
            game.Run(2f);
            // Game time does not move during two seconds of running while paused.
            Assert.Equal(time, Time.time);
            game.Press(KeyCode.P);
            Assert.DoesNotContain("Pause", Engine.ScreenLines());
            Assert.True(Time.time > time);
        }

        [Fact]
        public void PauseKeyDoesNothingOnceMainIsLeft()
        {
            using var game = new GameHarness("Main");
            // Main is left for Title, so the pause key has no effect and the time scale stays at
            // 1.
            game.Start("Title");
            game.WaitFor("> はじめから");
            game.Press(KeyCode.P);
            Assert.DoesNotContain("Pause", Engine.ScreenLines());
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void HoldingR1WhileTheConversationWaitsRunsTimeFiveTimesFaster()
        {
            using var game = new GameHarness();
            game.StartConversation();
            Assert.Contains("[LeftShift] 早送り", game.Screen);
            float time = Time.time;
            // One second held at five times speed gives close to five seconds of game time; the
            // 4.8 lower bound allows for frame steps.
            game.Hold(KeyCode.LeftShift, 1f);
            Assert.InRange(Time.time - time, 4.8f, 5f);
            Assert.Contains(">> x5", game.Screen);
            Assert.DoesNotContain("[LeftShift] 早送り", game.Screen);
            // Releasing the key restores normal speed and the hint within a tenth of a second.
            game.Run(0.1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain(">> x5", game.Screen);
            Assert.Contains("[LeftShift] 早送り", game.Screen);
        }

        [Fact]
        public void TrialEndingFadesInThenItsRowStopsTheMusicAndReturnsToTheTitle()
        {
            using var game = new GameHarness();
            // Only half a second is run, so the fade-in is still going and the return row is not
            // yet shown.
            game.Start("TrialEnding", 0.5f);
            Assert.DoesNotContain("> 戻る", game.Screen);
            // Music is started so that the return row stopping it shows up in the log.
            ServiceLocator.Resolve<ISoundPlayer>().PlayBgm("BensoundRomantic01");
            game.WaitFor("> 戻る", 2f);
            // Fader alpha 0 means the fade-in has finished.
            Assert.Equal(0f, UnityEngine.Object.FindObjectsOfType<CanvasGroup>().Single(c => c.name == "Fader").alpha);
            game.Press(KeyCode.Return, 2.5f);
            Assert.Contains("[audio] stop BensoundRomantic01 on Channel0", game.Log);
            game.WaitFor("はじめから", 5f);
        }

        [Fact]
        public void ANewerMusicRequestStopsTheOneStillLoadingAfterAnOlderOneWasCancelled()
        {
            using var game = new GameHarness("Title");
            game.WaitFor("> ");
            // Replaces the loader so that every asset load takes ten frames and the requests
            // overlap while loading.
            ServiceLocator.Register<IAssetLoader>(new SlowLoader(ServiceLocator.Resolve<IAssetLoader>()));
            var player = ServiceLocator.Resolve<ISoundPlayer>();
            // Two requests in one frame: the second cancels the first while both are still
            // loading.
            Observable.EveryUpdate().First().Subscribe(_ => { player.PlayBgm("evening", 0f); player.PlayBgm("BensoundRomantic01", 0f); });
            game.Run(0.05f);
            // A third request a few frames later, while the second is still loading.
            Observable.EveryUpdate().First().Subscribe(_ => player.PlayBgm("Master_Pandetica_0408_48kHz24bit", 0f));
            game.Run(1f);
            // Skip(1) passes over the play logged before these requests; only the third request
            // plays, so the second was stopped during its load.
            Assert.Equal(new[] { "[audio] play Master_Pandetica_0408_48kHz24bit on Channel0 (loop)" }, game.Log.Where(l => l.StartsWith("[audio] play")).Skip(1));
        }

        /// <summary>Loads through the game's loader ten frames later; a load cancelled meanwhile throws at its next frame, as an asset system's does.</summary>
        sealed class SlowLoader : IAssetLoader
        {
            readonly IAssetLoader m_Inner;
            public SlowLoader(IAssetLoader inner) => m_Inner = inner;

            /// <summary>
            /// Instantiation passes straight through without delay.
            /// </summary>
            public UniTask<IDisposableAsset<GameObject>> InstantiateAsync(string address, Transform parent, bool instantiateInWorldSpace, CancellationToken cancellationToken) =>
                m_Inner.InstantiateAsync(address, parent, instantiateInWorldSpace, cancellationToken);

            public async UniTask<IDisposableAsset<T>> LoadAssetAsync<T>(string address, CancellationToken cancellationToken) where T : UnityEngine.Object
            {
                // Checks cancellation after each of the ten one-frame waits; a request cancelled
                // in that time throws OperationCanceledException and never reaches the inner
                // loader.
                for (var i = 0; i < 10; i++)
                {
                    await UniTask.DelayFrame(1);
                    cancellationToken.ThrowIfCancellationRequested();
                }
                // The token is passed on, so a cancel after the delay still reaches the inner
                // load.
                return await m_Inner.LoadAssetAsync<T>(address, cancellationToken);
            }
        }

        [Fact]
        public void EmptySceneGoesToTheTitle()
        {
            using var game = new GameHarness("Empty");
            // The empty scene has to reach the title menu within five seconds.
            game.WaitFor("> はじめから", 5f);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ClearingTheAchievementRecollectionSetsItsAchievementOnlyUnderSteam(bool steam)
        {
            // Every recollection before 40109 is complete, so 4/9 is a first clear of the final
            // recollection.
            using var game = Continue(steam, new[] { 48000, 40200, 40300, 40500, 40400 });
            game.Advance("> 4/9");
            game.Press(KeyCode.Return);
            game.Advance("STAFF ROLL");
            Assert.Equal(steam, game.Log.Contains("[steam] achievement RECOLLECTION_CLEARED_40109 unlocked"));
            // Without Steam, no achievement line of any kind is logged.
            Assert.Equal(steam, game.Log.Any(l => l.StartsWith("[steam] achievement")));
            // The Steam user folder under the data path exists only when Steam is on.
            Assert.Equal(steam, Directory.Exists(Path.Combine(game.DataPath, c_SteamId)));
        }

        /// <summary>A won coffee round under Steam: learning the last skill below its max level completes the skills.</summary>
        [Theory]
        [InlineData(true, 0, 0, 0, 1, 1)]
        [InlineData(false, 0, 0, 0)]
        public void CoffeeRoundThatMaxesTheLastSkillSetsTheSkillAchievement(bool achieved, params int[] learned)
        {
            // Steam is on in both cases; only the starting skills differ.
            using var game = Continue(true, new[] { 48000 }, learned);
            game.Advance("> 4/2");
            game.Press(KeyCode.Return);
            game.Advance("Choose the beans");
            // Two down-and-confirm steps choose the beans for the round.
            game.Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);
            game.WaitFor("Pre-infusion 0.0 ml");
            // Return is held to pour: two seconds for pre-infusion, then six for the main pour.
            game.Hold(KeyCode.Return, 2f);
            game.WaitFor("Pouring 0.0 ml");
            game.Hold(KeyCode.Return, 6f);
            game.Advance("Choose a skill to learn");
            // Return learns the focused skill; whether this completes every skill depends on the
            // starting levels.
            game.Press(KeyCode.Return);
            game.Advance("Choose a day to recall");
            // Checked only after reaching the day select, once the round's result has been
            // applied.
            Assert.Equal(achieved, game.Log.Contains("[steam] achievement COFFEE_SKILL_MAX unlocked"));
        }
    }
}
