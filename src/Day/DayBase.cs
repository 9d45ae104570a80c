/*
 * Builds the shared pieces that day state machines are assembled from. These are a setup state
 * that hides the scene behind an opaque fader, sets the background and talk camera and places the
 * clerk and an optional customer; a state that removes all characters; and create/finalize pairs
 * for the coffee and board game sub-states. GeneralFlags and TopicFlags are handed to each
 * sub-state when it is created and replaced with that state's values in the matching finalize
 * call, so changes reach the next sub-state only if finalize runs before the next create. Between
 * CreateCoffeeState and FinalizeCoffeeState, the smartphone menu args also carry a snapshot of the
 * coffee controller's current progress.
 */
using Fensalix.Character;
using Fensalix.Character.Test;
using Fensalix.Coffee.Controller;
using Fensalix.Recollection.Model;
using Fensalix.SmartPhone;
using Fensalix.Talk.Controller;
using Fensalix.Talk.View;
using Fensalix.Talk.Model;
using Fensalix.UI;
using Fensalix.UserData.Model;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Extensions;
using HeavisideCreations.Graphics;
using HeavisideCreations.Graphics.Camera;
using HeavisideCreations.MasterData;
using HeavisideCreations.StateMachine;
using HeavisideCreations.Sts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fensalix.Day
{
    internal abstract class DayBase : StateMachineBase, IDayState
    {
        private readonly BackgroundType m_BackgroundType;
        /// <summary>
        /// Set by CreateCoffeeState and cleared by FinalizeCoffeeState. It reads the controller
        /// from the state each time it is invoked, so callers see whatever the state holds at that
        /// moment, not at creation time.
        /// </summary>
        private Func<ICoffeeController> m_GetCoffeeController;

        /// <summary>
        /// These stay null until a derived class or a finalize call assigns them; whatever value
        /// they hold is what the next created sub-state receives.
        /// </summary>
        public IReadOnlyDictionary<int, int> GeneralFlags { get; protected set; }
        public IReadOnlyDictionary<int, int> TopicFlags { get; protected set; }

        protected DayArgs DayArgs { get; }
        /// <summary>
        /// Copied into every smartphone menu args object, so each derived day decides whether the
        /// phone offers the return option.
        /// </summary>
        protected abstract bool CanSmartPhoneReturnToRecollectionSelect { get; }

        public DayBase(DayArgs args, BackgroundType backgroundType)
        {
            DayArgs = args;
            m_BackgroundType = backgroundType;
        }

        /// <summary>
        /// 背景・カメラ・キャラクターを配置する初期化ステートを作成する
        /// </summary>
        /// <param name="opponentPersonIndex">1 以上ならその人物をお客さんとして配置する</param>
        protected IState CreateDayInitializeState(int opponentPersonIndex)
        {
            return new AsyncState(async token =>
            {
                // The fader is switched on at alpha 1 before any setup, so background, camera and
                // character changes below happen behind an opaque cover; the telop and staff roll
                // code switch it off later.
                DayArgs.GlobalFaderTweener.gameObject.SetActive(true);
                DayArgs.GlobalFaderTweener.SetAlpha(1);

                ServiceLocator.Resolve<Bg.IBgManager>().SetType(m_BackgroundType);

                var camera = ServiceLocator.Resolve<ICamera>();
                await camera.ChangeFov(CameraUtil.GetCameraFov(CameraUtil.CameraFov.Talk));
                // The token is not passed into the awaited calls, so each step finishes and
                // cancellation is only checked afterwards; this stops further characters from
                // being placed once setup is cancelled.
                if (token.IsCancellationRequested) { return; }

                var masterCharacter = await DayArgs.CharacterCollection
                    .PopCharacterAsync(FakeDataFactory.GetCharacterMaster(0));
                if (token.IsCancellationRequested) { return; }

                // Master record 0 is always placed at the clerk position and gets the camera
                // attached, so the camera follows that character.
                await masterCharacter.MovePosition(CharacterPositionFactory.CreateClerkPosition());
                if (token.IsCancellationRequested) { return; }

                masterCharacter.AttachCamera(camera.LocatorBinder);
                masterCharacter.Animator.SetInteger("IdleState", 0);

                // Record 0 is already used for the clerk, so only indexes of 1 or more add a
                // customer; for example 3 pops record 3 into chair 0, while 0 or a negative value
                // gives a clerk-only scene.
                if (opponentPersonIndex >= 1)
                {
                    var customerCharacter = await DayArgs.CharacterCollection
                        .PopCharacterAsync(FakeDataFactory.GetCharacterMaster(opponentPersonIndex));
                    if (token.IsCancellationRequested) { return; }

                    await customerCharacter.MovePosition(CharacterPositionFactory.CreateChairPosition(0));
                }
            });
        }

        /// <summary>
        /// 登場しているキャラクターを削除するステートを作成する
        /// </summary>
        protected IState CreateDayFinalizeState()
        {
            return new InstantState(() =>
            {
                // Removes characters immediately inside a single instant step, with no fade or
                // await.
                DayArgs.CharacterCollection.RemoveAllCharacters();
            });
        }

        #region Coffee

        /// <summary>
        /// Null when no coffee state is in progress, either before the first CreateCoffeeState or
        /// after FinalizeCoffeeState.
        /// </summary>
        private Coffee.Controller.ICoffeeController CoffeeController => m_GetCoffeeController?.Invoke();

        protected CoffeeState CreateCoffeeState(IRecollectionMaster recollectionMaster, int personIndex, int count,
            Func<Coffee.Model.ICoffeeTaste, bool> getIsCleared)
        {
            var state = new CoffeeState(DayArgs, recollectionMaster, personIndex, count, getIsCleared, GeneralFlags, TopicFlags);
            // Only the most recently created coffee state is tracked; creating another one
            // replaces this getter.
            m_GetCoffeeController = () => state.CoffeeController;
            return state;
        }

        protected void FinalizeCoffeeState(CoffeeState state)
        {
            GeneralFlags = state.GeneralFlags;
            TopicFlags = state.TopicFlags;

            // A negative index means no skill was chosen, so nothing is learned.
            if (state.SelectedSkillMasterDataRecordIndex >= 0)
            {
                DayArgs.UserData.ModifiableCoffeeSkillStatus
                    .LearnSkill(state.SelectedSkillMasterDataRecordIndex);
            }

            // A null log is skipped, so a coffee session that produced no log adds nothing to user
            // data.
            if (state.CoffeeLog != null)
            {
                DayArgs.UserData.AddCoffeeLog(state.CoffeeLog);
            }

            // The achievement check runs only when Steam is initialized. Every skill record must
            // have a learned level at least equal to its MaxLevel. Unlearned skills read as 0
            // through GetValueOrDefault, so a skill with MaxLevel 3 that was never learned fails
            // the check and stops the loop.
            if (SteamManager.Initialized)
            {
                bool isCompleteSkill = true;

                var coffeeSkillMasterDataRecords = ServiceLocator
                    .ResolveOrderedDictionary<Coffee.Model.Skill.ICoffeeSkillMasterDataRecord>();
                var learnedSkillLevels = DayArgs.UserData.CoffeeSkillStatus.SkillLevels;
                foreach (var coffeeSkillMasterDataRecord in coffeeSkillMasterDataRecords.Enumerable)
                {
                    if (learnedSkillLevels.GetValueOrDefault(coffeeSkillMasterDataRecord.Index) < coffeeSkillMasterDataRecord.MaxLevel)
                    {
                        isCompleteSkill = false;
                        break;
                    }
                }

                if (isCompleteSkill)
                {
                    // StoreStats follows SetAchievement so the unlocked achievement is committed
                    // to Steam.
                    Steamworks.SteamUserStats.SetAchievement("COFFEE_SKILL_MAX");
                    Steamworks.SteamUserStats.StoreStats();
                }
            }

            // Cleared last so the smartphone menu no longer builds a coffee log from a finished
            // state.
            m_GetCoffeeController = null;
        }

        #endregion // Coffee

        #region BoardGame

        protected BoardGameState CreateBoardGameState(int recollectionId, int personIndex, int player1CharacterType,
            bool isBoardGameTutorialVisible, Func<BoardGame.Animals.Model.ISituationScore, bool> getIsCleared,
            IReadOnlyList<BoardGame.Animals.Model.ILeaderSkillMaster> selectableLeaderSkills = null,
            Func<BoardGame.Animals.Model.ILeaderSkillMaster, IViewModel> getLeaderSkillViewModel = null)
        {
            // Receives the current flags; FinalizeBoardGameState only copies flags back and
            // records no skill or log, unlike the coffee path.
            return new BoardGameState(DayArgs, recollectionId, personIndex, player1CharacterType, isBoardGameTutorialVisible, getIsCleared,
                GeneralFlags, TopicFlags, selectableLeaderSkills, getLeaderSkillViewModel);
        }

        protected void FinalizeBoardGameState(BoardGameState state)
        {
            GeneralFlags = state.GeneralFlags;
            TopicFlags = state.TopicFlags;
        }

        #endregion // BoardGame

        #region SmartPhone

        public SmartPhoneMenuArgs CreateSmartPhoneMenuArgs()
        {
            var args = SmartPhoneUtil.CreateArgs(DayArgs.UserData, DayArgs.MessageLog, SmartPhoneOpenMode.Normal, false, false, false);
            args.CanReturnToRecollectionSelect = CanSmartPhoneReturnToRecollectionSelect;
            // Reads the controller through the getter on each access, so the log reflects the
            // coffee state's values at the moment the menu opens.
            if (CoffeeController != null)
            {
                args.CoffeeLog = new UserData.CoffeeLog(
                    CoffeeController.SelectedBean == null ? -1 : CoffeeController.SelectedBean.Index,
                    CoffeeController.CoffeeTaste,
                    CoffeeController.ScoopedAmount,
                    CoffeeController.PreInfusionResult,
                    CoffeeController.PouringResult);
            }
            return args;
        }

        #endregion // SmartPhone
    }
}
