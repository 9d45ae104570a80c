/*
 * Runs a day's coffee segment as a state machine. It loads the coffee props, the status text and
 * the camera, then brews m_Count cups one after another, yielding to a new controller for each
 * cup. After the cups the camera returns to the talk angle, and the coffee conversation runs with
 * the current flags, which its results then replace. Only if every cup passes the injected check
 * are up to three skills offered, and the record index of the chosen skill is exposed to the
 * caller. Dispose releases each prop by name and destroys the status text object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Fensalix.Asset;
using Fensalix.Coffee.Controller;
using Fensalix.Coffee.Model;
using Fensalix.Coffee.Model.Skill;
using Fensalix.Recollection.Model;
using Fensalix.Talk.Controller;
using Fensalix.UI.Instruction;
using Fensalix.UserData.Model;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Graphics.Camera;
using HeavisideCreations.Message;
using HeavisideCreations.StateMachine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Fensalix.Day
{
    /// <summary>
    /// コーヒーを淹れるステート: count cups with the coffee props, the customer's coffee conversation, then on a
    /// win the choice of a skill to learn. Null flags mean no flags yet.
    /// </summary>
    internal sealed class CoffeeState : StateMachineBase
    {
        private const int c_OfferedSkillCount = 3;
        /// <summary>
        /// These names are both the asset paths under Prop/Coffee/ and the keys in the prop
        /// collection, and Dispose walks the same list.
        /// </summary>
        private static readonly string[] s_PropNames = { "Mill", "Dripper", "Kettle", "Cup", "Measure", "Canister0", "Canister1", "Canister2" };

        private readonly DayArgs m_Args;
        private readonly IRecollectionMaster m_RecollectionMaster;
        private readonly int m_PersonIndex;
        /// <summary>
        /// The number of cups. With zero, nothing is brewed, CoffeeLog stays null and IsWin ends up
        /// true.
        /// </summary>
        private readonly int m_Count;
        private readonly Func<ICoffeeTaste, bool> m_GetIsCleared;
        /// <summary>
        /// Created in SetupAsync and handed to each controller. It is null if setup was cancelled
        /// before reaching that point.
        /// </summary>
        private Text m_Status;

        /// <summary>
        /// Refers to the latest cup's controller.
        /// </summary>
        public ICoffeeController CoffeeController { get; private set; }
        public IReadOnlyDictionary<int, int> GeneralFlags { get; private set; }
        public IReadOnlyDictionary<int, int> TopicFlags { get; private set; }
        /// <summary>習得するスキルマスタの Index (負なら習得なし)</summary>
        public int SelectedSkillMasterDataRecordIndex { get; private set; } = -1;
        /// <summary>The last cup's log; null when nothing was brewed.</summary>
        public ICoffeeLog CoffeeLog { get; private set; }
        public bool IsWin { get; private set; }

        public CoffeeState(DayArgs args, IRecollectionMaster recollectionMaster, int personIndex, int count,
            Func<ICoffeeTaste, bool> getIsCleared, IReadOnlyDictionary<int, int> generalFlags, IReadOnlyDictionary<int, int> topicFlags)
        {
            m_Args = args;
            m_RecollectionMaster = recollectionMaster;
            m_PersonIndex = personIndex;
            m_Count = count;
            m_GetIsCleared = getIsCleared;
            GeneralFlags = generalFlags;
            TopicFlags = topicFlags;
        }

        /// <summary>Up to c_OfferedSkillCount skill records below their max level, picked at random.</summary>
        public static IReadOnlyList<ICoffeeSkillMasterDataRecord> GetOfferedSkillRecords(IReadOnlyDictionary<int, int> skillLevels)
        {
            // The candidates are the records whose current level, taken as 0 when absent, is below
            // their MaxLevel.
            var candidates = ServiceLocator.ResolveOrderedDictionary<ICoffeeSkillMasterDataRecord>().Enumerable
                                           .Where(record => skillLevels.GetValueOrDefault(record.Index) < record.MaxLevel).ToList();
            var offered = new List<ICoffeeSkillMasterDataRecord>();
            // Draws without replacement: each pick is removed, so no record can repeat. With fewer
            // than three candidates, all of them are returned in random order; with 5 candidates,
            // 3 distinct records come back.
            while (offered.Count < c_OfferedSkillCount && candidates.Count > 0)
            {
                // Unity's integer Random.Range excludes its upper bound, so the index always lies
                // within the list.
                var index = Random.Range(0, candidates.Count);
                offered.Add(candidates[index]);
                candidates.RemoveAt(index);
            }
            return offered;
        }

        protected override IEnumerable<IState> GetStateEnumerable()
        {
            yield return new AsyncState(SetupAsync);

            // The selectable beans are computed once, from the enabled skills at their levels, and
            // every cup shares them.
            var beans = CoffeeBeanMasterDataUtil.GetSelectableCoffeeBeans(
                m_Args.UserData.GetEnableSkillRecords().Select(pair => pair.Record.GetMaster(pair.Level)).ToArray());
            // Starts true and is ANDed once per cup, so a single failed cup loses the whole
            // segment.
            var isWin = true;
            for (var i = 0; i < m_Count; i++)
            {
                var controller = new CoffeeController(m_Args, beans, m_Status);
                CoffeeController = controller;
                // The controller runs as a sub-state, and its results are read only after it
                // finishes.
                yield return controller;

                isWin &= m_GetIsCleared(controller.CoffeeTaste);
                // SelectedBean is dereferenced here, so each controller must have chosen a bean by
                // the time it ends.
                CoffeeLog = new UserData.CoffeeLog(controller.SelectedBean.Index, controller.CoffeeTaste, controller.ScoopedAmount,
                                                   controller.PreInfusionResult, controller.PouringResult);
            }
            IsWin = isWin;

            // Switches back to the talk field of view before the conversation; the token is not
            // passed on.
            yield return new AsyncState(token => ServiceLocator.Resolve<ICamera>().ChangeFov(CameraUtil.GetCameraFov(CameraUtil.CameraFov.Talk)));
            var talk = TalkControllerFactory.CreateConversationController(m_Args.CharacterCollection,
                TalkControllerFactory.CreateSituationConversationContext(TalkSituation.Coffee, m_PersonIndex, m_RecollectionMaster.Id),
                m_Args.OpenSmartPhoneCallback, m_Args.MessageLog, GeneralFlags, TopicFlags);
            yield return talk;
            GeneralFlags = talk.TalkController.GeneralFlags;
            TopicFlags = talk.TalkController.TopicFlags;

            // The offer is drawn from the current skill levels. A loss offers nothing and skips
            // the menu.
            var offered = IsWin ? GetOfferedSkillRecords(m_Args.UserData.CoffeeSkillStatus.SkillLevels) : new ICoffeeSkillMasterDataRecord[0];
            // The menu is also skipped when every skill has already reached its max level.
            if (offered.Count > 0)
            {
                yield return new AsyncState(token => SelectSkillAsync(offered, token));
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Every name in the list is passed, whether or not setup got as far as registering
            // that prop.
            foreach (var name in s_PropNames) { m_Args.PropCollection.DisposeProp(name); }
            // The status text is null if setup was cancelled before creating it.
            if (m_Status != null) { UnityEngine.Object.Destroy(m_Status.gameObject); }
        }

        /// <summary>The coffee props into the prop collection, the status line under the menu parent, the coffee camera.</summary>
        private async UniTask SetupAsync(CancellationToken token)
        {
            var loader = ServiceLocator.Resolve<IAssetLoader>();
            foreach (var name in s_PropNames)
            {
                // Props load one at a time. After a cancel, the prop just loaded is still
                // registered, but the status text and the camera change are skipped.
                var prop = await loader.InstantiateAsync("Prop/Coffee/" + name, cancellationToken: token);
                m_Args.PropCollection.RegisterProp(name, prop);
                if (token.IsCancellationRequested) { return; }
            }
            m_Status = ServiceLocator.Resolve<IAssetCache>().Instantiate<Text>("Coffee/CoffeeStatus", m_Args.MenuParent);
            await ServiceLocator.Resolve<ICamera>().ChangeFov(CameraUtil.GetCameraFov(CameraUtil.CameraFov.Coffee));
        }

        /// <summary>A menu of the offered skills, each at the level it would reach.</summary>
        private async UniTask SelectSkillAsync(IReadOnlyList<ICoffeeSkillMasterDataRecord> offered, CancellationToken token)
        {
            var messages = ServiceLocator.Resolve<IMessageManager>();
            var levels = m_Args.UserData.CoffeeSkillStatus.SkillLevels;
            var labels = offered.Select(record =>
            {
                // The level shown is one above the current level, so a skill that has not been
                // learned is shown at level 1.
                var level = levels.GetValueOrDefault(record.Index) + 1;
                var skill = new CoffeeSkillListViewModel(record.Id, level, record.GetRarity(level)).ExposeArgs();
                return $"{skill["Name"]}: {skill["Description"]}";
            }).ToArray();
            m_Args.InstructionView.Show(MenuKeyHelp.s_SelectHelp, MenuKeyHelp.s_DecideHelp);
            var index = await Coffee.Controller.CoffeeController.SelectAsync(m_Args.MenuParent, messages.Get("MID_COFFEE_SKILL_MENU"), labels, token);
            m_Args.InstructionView.Hide();
            // A negative index leaves the property at -1, meaning no skill is learned.
            if (index >= 0) { SelectedSkillMasterDataRecordIndex = offered[index].Index; }
        }
    }
}
