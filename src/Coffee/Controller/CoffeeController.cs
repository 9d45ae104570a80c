/*
 * Runs the making of one cup of coffee as a pausable state. The first update registers the input
 * handler and starts RunAsync, which waits on the bean and scoop menus, shows the grind, runs two
 * pouring steps and then sets IsFinished. Pouring works through shared fields: PourAsync sets
 * m_PouringMessageId, UpdateImpl then adds up time and water each frame, and ProcessInput clears
 * the id when decide is released, which ends the step. Each step appends an accuracy, and the
 * running taste is recomputed from the selected bean. Dispose cancels the token, and RunAsync
 * returns at its next check.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Fensalix.Asset;
using Fensalix.Coffee.Model;
using Fensalix.Day;
using Fensalix.Prop;
using Fensalix.UI.Dialog;
using Fensalix.UI.Instruction;
using HeavisideCreations;
using HeavisideCreations.Input;
using HeavisideCreations.Message;
using HeavisideCreations.StateMachine;
using HeavisideCreations.Time;
using HeavisideCreations.UI.KeyHelp;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Coffee.Controller
{
    /// <summary>
    /// 一杯のコーヒーを淹れるステート: the bean and scoop menus, then pre-infusion and pouring, where holding
    /// decide pours c_PourSpeed ml per second and releasing ends the step.
    /// </summary>
    internal sealed class CoffeeController : PausableStateBase, ICoffeeController
    {
        /// <summary>
        /// At 10 ml per second, the 20 ml pre-infusion target takes 2 s of holding and the 60 ml
        /// pouring target takes 6 s.
        /// </summary>
        private const float c_PourSpeed = 10f;
        /// <summary>
        /// Picking 2 scoops gives accuracy 1; picking 1 or 3 gives 1 - 1/2 = 0.5.
        /// </summary>
        private const float c_ScoopTarget = 2f;
        private const float c_PreInfusionTarget = 20f;
        private const float c_PouringTarget = 60f;
        /// <summary>Below menus, as the conversation's input.</summary>
        private const int c_InputPriority = 5;

        /// <summary>
        /// Key 4 is the decide key that ProcessInput reads for pouring.
        /// </summary>
        private static readonly IKeyHelpViewModel s_PourHelp = KeyHelpViewModelFactory.Create("MID_COFFEE_POUR", new[] { 4 });
        /// <summary>
        /// Key 9 is the key that ProcessInput uses to open the smartphone.
        /// </summary>
        private static readonly IKeyHelpViewModel s_SmartPhoneHelp = KeyHelpViewModelFactory.Create("MID_OPTION_INPUT_SMARTPHONE", new[] { 9 });

        private readonly DayArgs m_Args;
        private readonly IReadOnlyList<ICoffeeBeanMaster> m_Beans;
        private readonly Text m_Status;
        /// <summary>
        /// Resolved when the controller is constructed, so the message manager has to be registered
        /// by then.
        /// </summary>
        private readonly IMessageManager m_Messages = ServiceLocator.Resolve<IMessageManager>();
        /// <summary>
        /// Cancelled in Dispose to stop RunAsync and any pouring loop.
        /// </summary>
        private readonly CancellationTokenSource m_Cancellation = new CancellationTokenSource();
        /// <summary>
        /// One entry per finished step, in order: scoop, pre-infusion, pouring.
        /// </summary>
        private readonly List<float> m_Accuracies = new List<float>();
        /// <summary>
        /// Makes the setup in UpdateImpl happen only once.
        /// </summary>
        private bool m_isStarted;
        /// <summary>
        /// Non-null only during a pouring step; UpdateImpl times the step while it is set, and
        /// clearing it ends the step.
        /// </summary>
        private string m_PouringMessageId;
        /// <summary>
        /// True from the press of decide until its release in a pouring step.
        /// </summary>
        private bool m_isPouring;
        /// <summary>
        /// Both reset at the start of each pouring step.
        /// </summary>
        private float m_ElapsedTime;
        private float m_WaterAmount;

        /// <summary>
        /// Null until the bean menu is decided.
        /// </summary>
        public ICoffeeBeanMaster SelectedBean { get; private set; }
        /// <summary>The taste of the steps done so far (null before the scoop); the cup's taste once finished.</summary>
        public ICoffeeTaste CoffeeTaste { get; private set; }
        /// <summary>
        /// 1 to 3: the decided scoop row plus one.
        /// </summary>
        public int ScoopedAmount { get; private set; }
        public IPreInfusionResult PreInfusionResult { get; private set; }
        public IPouringResult PouringResult { get; private set; }

        public CoffeeController(DayArgs args, IReadOnlyList<ICoffeeBeanMaster> beans, Text status)
        {
            m_Args = args;
            m_Beans = beans;
            m_Status = status;
        }

        /// <summary>1 - |value - target| / target, at least 0.</summary>
        public static float GetAccuracy(float value, float target) => Mathf.Max(0f, 1f - Mathf.Abs(value - target) / target);

        /// <summary>The bean's values times 0.5 + 0.5 x the mean of the accuracies.</summary>
        public static ICoffeeTaste GetTaste(ICoffeeTaste bean, params float[] accuracies)
        {
            // Average throws on an empty array, so at least one accuracy is needed. Accuracies lie
            // in 0 to 1, so the rate stays between 0.5 and 1; e.g. 1 and 0.5 average 0.75, the
            // rate is 0.875, and a bean quality of 80 gives 70.
            var rate = 0.5f + 0.5f * accuracies.Average();
            return new Taste { Quality = bean.Quality * rate, Fruitiness = bean.Fruitiness * rate, Acidity = bean.Acidity * rate,
                               Bitterness = bean.Bitterness * rate, Body = bean.Body * rate };
        }

        /// <summary>Shows UI/Coffee/CoffeeMenu (the title, its Row template) with the rows under the parent and returns the decided row (-1 when cancelled).</summary>
        public static async UniTask<int> SelectAsync(Transform parent, string title, IReadOnlyList<string> labels, CancellationToken token)
        {
            // Instantiated under parent from the asset cache; the menu's own Text shows the title.
            var menu = ServiceLocator.Resolve<IAssetCache>().Instantiate<Text>("Coffee/CoffeeMenu", parent);
            menu.text = title;
            // Cancelling is turned off, so the player has to pick a row.
            var decided = await DialogManager.ChooseAsync(menu.transform.Find("Row").gameObject, labels, false, token);
            // Destroyed after the choice, so each menu is built anew.
            Object.Destroy(menu.gameObject);
            return decided;
        }

        protected override void UpdateImpl(float deltaSeconds)
        {
            if (!m_isStarted)
            {
                // Setup runs on the first update: the input handler is added to Disposables so
                // disposing the state disposes it, and RunAsync runs without being awaited.
                m_isStarted = true;
                InputtableFactory.CreateInputtable(c_InputPriority, 0, ProcessInput).AddTo(Disposables).IsInputEnabled = true;
                RunAsync(m_Cancellation.Token).Forget();
            }
            // Outside a pouring step nothing is timed or shown.
            if (m_PouringMessageId == null) { return; }
            // Time runs from the step's start whether or not decide is held, so the average in the
            // result counts the waiting before the press.
            m_ElapsedTime += deltaSeconds;
            // e.g. holding decide for 2 s at 10 ml per second adds 20 ml.
            if (m_isPouring) { m_WaterAmount += c_PourSpeed * deltaSeconds; }
            // The status text is refreshed every frame with the running amount.
            m_Status.text = Format(m_PouringMessageId, m_WaterAmount);
        }

        public override void Dispose()
        {
            // Cancelled so RunAsync and the pouring loop stop at their next check.
            m_Cancellation.Cancel();
            base.Dispose();
        }

        private async UniTask RunAsync(CancellationToken token)
        {
            var props = m_Args.PropCollection;
            // The cup is shown empty at the start.
            props.GetProp<ICoffeeCup>("Cup").SetCoffee(false);
            m_Args.InstructionView.Show(MenuKeyHelp.s_SelectHelp, MenuKeyHelp.s_DecideHelp, s_SmartPhoneHelp);
            // Rows show the bean's index plus one and its quality, e.g. Index 0 appears as 1.
            var bean = await SelectAsync(m_Args.MenuParent, m_Messages.Get("MID_COFFEE_BEAN_MENU"),
                                         m_Beans.Select(x => Format("MID_COFFEE_BEAN", x.Index + 1, x.Quality)).ToArray(), token);
            // After every await, a cancelled token makes the run return without setting later
            // results or IsFinished.
            if (token.IsCancellationRequested) { return; }
            // The decided row indexes m_Beans, so the rows and the list share one order.
            SelectedBean = m_Beans[bean];
            // A missing canister prop is skipped by the null-conditional call.
            props.GetProp<IAnimatableProp>("Canister" + SelectedBean.Index)?.Animator.SetTrigger("CanisterChoice");

            // Three rows for 1, 2 and 3 scoops.
            var scoop = await SelectAsync(m_Args.MenuParent, m_Messages.Get("MID_COFFEE_SCOOP_MENU"),
                                          new[] { 1, 2, 3 }.Select(x => Format("MID_COFFEE_SCOOP", x)).ToArray(), token);
            if (token.IsCancellationRequested) { return; }
            m_Args.InstructionView.Hide();
            ScoopedAmount = scoop + 1;
            // First accuracy; SelectedBean is already set, which GetTaste needs.
            AddAccuracy(GetAccuracy(ScoopedAmount, c_ScoopTarget));

            // Ground in the mill for a second, then into the dripper.
            props.GetProp<IMill>("Mill").SetPowder(true);
            await TimerFactory.WaitWithUnityTime(1f, this, token);
            if (token.IsCancellationRequested) { return; }
            props.GetProp<IMill>("Mill").SetPowder(false);
            props.GetProp<IDripper>("Dripper").SetPowder(true);

            // Each step's result carries the taste from that step's accuracy alone, while
            // CoffeeTaste combines all steps so far.
            PreInfusionResult = await PourAsync("MID_COFFEE_PRE_INFUSION", c_PreInfusionTarget, token);
            if (token.IsCancellationRequested) { return; }
            PouringResult = await PourAsync("MID_COFFEE_POURING", c_PouringTarget, token);
            if (token.IsCancellationRequested) { return; }
            props.GetProp<IDripper>("Dripper").SetPowder(false);
            props.GetProp<ICoffeeCup>("Cup").SetCoffee(true);
            // Shows the quality of the taste combined from all three accuracies.
            m_Status.text = Format("MID_COFFEE_RESULT", CoffeeTaste.Quality);
            IsFinished = true;
        }

        /// <summary>One pouring step: runs from its start until decide, held, is released.</summary>
        private async UniTask<Result> PourAsync(string messageId, float target, CancellationToken token)
        {
            // Reset before the message id is set, since UpdateImpl starts counting as soon as the
            // id is non-null.
            m_ElapsedTime = 0f;
            m_WaterAmount = 0f;
            m_PouringMessageId = messageId;
            m_Args.InstructionView.Show(s_PourHelp, s_SmartPhoneHelp);
            // Waits until ProcessInput clears the id on release, or until the token is cancelled.
            while (m_PouringMessageId != null && !token.IsCancellationRequested) { await UniTask.DelayFrame(1); }
            m_Args.InstructionView.Hide();
            // e.g. 54 ml against 60 gives 1 - 6/60 = 0.9; 120 ml or more against 60 gives 0.
            var accuracy = GetAccuracy(m_WaterAmount, target);
            AddAccuracy(accuracy);
            // WaterAmountAverage is water per second over the whole step, e.g. 20 ml over 4 s
            // gives 5.
            return new Result { CoffeeTaste = GetTaste(SelectedBean, accuracy), ElapsedTime = m_ElapsedTime,
                                WaterAmountAverage = m_WaterAmount / m_ElapsedTime };
        }

        private void AddAccuracy(float accuracy)
        {
            m_Accuracies.Add(accuracy);
            // Recomputed from every accuracy so far, e.g. scoop 1 then pre-infusion 0.5 average
            // 0.75.
            CoffeeTaste = GetTaste(SelectedBean, m_Accuracies.ToArray());
        }

        /// <summary>
        /// Invariant culture keeps the number format the same in every locale.
        /// </summary>
        private string Format(string messageId, params object[] args) =>
            string.Format(CultureInfo.InvariantCulture, m_Messages.Get(messageId), args);

        private bool ProcessInput(IDeviceInput input, double deltaSeconds, double unscaledDeltaSeconds)
        {
            // While paused, no key is acted on and false is returned.
            if (IsPausing.Value) { return false; }
            // The smartphone key is checked before the pouring check, so it works in the menus and
            // while pouring alike.
            if (input.IsKeyTriggered(9))
            {
                m_Args.OpenSmartPhoneCallback?.Invoke();
                return true;
            }
            // Outside a pouring step only the smartphone key is handled.
            if (m_PouringMessageId == null) { return false; }
            // Pressing decide starts pouring; release is checked only after a press, so a step
            // cannot end before pouring starts.
            if (input.IsKeyTriggered(4)) { m_isPouring = true; }
            else if (m_isPouring && !input.IsKeyPressing(4))
            {
                m_isPouring = false;
                m_PouringMessageId = null;
            }
            // True while decide is being held to pour.
            return m_isPouring;
        }

        private sealed class Taste : ICoffeeTaste
        {
            public float Quality { get; set; }
            public float Fruitiness { get; set; }
            public float Acidity { get; set; }
            public float Bitterness { get; set; }
            public float Body { get; set; }
        }

        private sealed class Result : IPreInfusionResult, IPouringResult
        {
            public ICoffeeTaste CoffeeTaste { get; set; }
            public float ElapsedTime { get; set; }
            public float WaterAmountAverage { get; set; }
        }
    }
}
