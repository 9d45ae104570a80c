/*
 * Scene starter for triggering the master character's coffee-brewing motions by hand; each public
 * method sets animator triggers and, where needed, timed prop and camera effects. Start creates
 * the prop collection under m_PropRoot, binds the camera to the master's camera locator, gives the
 * collection to the locator controller and starts background music. The public methods depend on
 * that collection and on the ObservableStateMachineTrigger taken from the master animator. Timed
 * effects use UniRx timers and per-frame subscriptions added to this component, so they end when
 * it is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Fensalix.Coffee.View;
using Fensalix.Prop;
using Fensalix.Scene;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Sound;
using HeavisideCreations.Tween;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Fensalix.Coffee.Test
{
    /// <summary>
    /// A negative execution order makes this component's Unity callbacks run before those of
    /// components at the default order 0.
    /// </summary>
    [DefaultExecutionOrder(-2)]
    internal sealed class CoffeeMotionTest : SceneStarter
    {
        public override IEnumerable<string> AdditiveScene => new[] { "Cafe" };

        [SerializeField] Transform m_PropRoot;

        [SerializeField] HumanLocatorController m_MasterLocatorController;

        [SerializeField] LocatorBinder m_CameraBinder;

        [SerializeField] Animator m_MasterAnimator;

        [SerializeField] Animator m_WaterAnimator;

        [SerializeField] Animator m_CoffeeBeanAnimator;

        [SerializeField] Animator m_PaperFilterAnimator;

        [SerializeField] FovTweener m_CameraFovTweener;

        /// <summary>
        /// Read by CanisterChoice; its text is rewritten when it is not a number or falls outside 0
        /// to 2.
        /// </summary>
        [SerializeField] InputField m_CanisterIndex;
        /// <summary>
        /// Taken from the master animator in Start; PlayAnimation listens for state exits on it.
        /// </summary>
        ObservableStateMachineTrigger m_StateMachineTrigger;
        IPropCollection m_PropCollection;

        /// <summary>
        /// Parses field.text and falls back to defaultValue when parsing throws, then clamps the
        /// value to minValue..maxValue. If the value was a fallback or was clamped, the field text
        /// is overwritten to show the value actually used. For example, "7" with the range 0 to 2
        /// returns 2 and sets the text to "2", and "abc" returns the default.
        /// </summary>
        private int GetOrSetDefaultValue(InputField field, int defaultValue, int minValue, int maxValue)
        {
            var value = defaultValue;
            var replace = false;

            try
            {
                // Empty, null, non-numeric or overflowing text throws here, and the catch below
                // handles it.
                value = int.Parse(field.text);
            }
            catch (Exception)
            {
                replace = true;
            }

            // Clamping runs after the fallback, so a default outside the range is clamped as well.
            if (value < minValue)
            {
                value = minValue;
                replace = true;
            }

            if (value > maxValue)
            {
                value = maxValue;
                replace = true;
            }

            if (replace)
            {
                field.text = value.ToString();
            }

            return value;
        }

        void Start()
        {
            var collection = PropCollectionFactory.CreatePropCollection();
            // Prop initialization is started but not awaited, and the token from
            // CancellationTokenOnDestroy cancels it on destroy.
            collection.InitializePropsAsync(m_PropRoot, CancellationTokenOnDestroy).Forget();
            m_PropCollection = collection;

            // Keeps the animator controller's state when the object is disabled, so a re-enabled
            // master continues from where it stopped.
            m_MasterAnimator.keepAnimatorControllerStateOnDisable = true;
            // GetBehaviour returns null when the controller has no such behaviour, and
            // PlayAnimation needs it to be non-null.
            m_StateMachineTrigger = m_MasterAnimator.GetBehaviour<ObservableStateMachineTrigger>();

            //カメラのアニメーション
            m_CameraBinder.Bind(
                m_MasterLocatorController.CameraLocator,
                null,
                Quaternion.Euler(0f, 180f, 0f));

            //スワップの有効化
            m_MasterLocatorController.LocatorBinderCollection = (ILocatorBinderCollection)m_PropCollection;

            ServiceLocator.Resolve<ISoundPlayer>().PlayBgm("Master_Pandetica_0408_48kHz24bit", 0f);
        }

        /// <summary>
        /// Shows powder on exactly one of the two props: true puts it on the mill, false puts it on
        /// the dripper.
        /// </summary>
        void SwitchPowder(bool isMillSide)
        {
            m_PropCollection.GetProp<IMill>("Mill").SetPowder(isMillSide);
            m_PropCollection.GetProp<IDripper>("Dripper").SetPowder(!isMillSide);
        }

        /// <summary>
        /// The exit observable is built before the trigger is set. It emits once on exit from the
        /// state named stateName, or from the state named name when stateName is null.
        /// </summary>
        IObservable<Unit> PlayAnimation(string name, string stateName = null)
        {
            var observable = m_StateMachineTrigger.OnStateExitAsObservable()
                                                  .Where(info => info.StateInfo.IsName(stateName ?? name))
                                                  .Select(_ => Unit.Default)
                                                  .First();
            m_MasterAnimator.SetTrigger(name);
            return observable;
        }

        //ドリップ開始
        public void DripStart()
        {
            // Powder starts on the mill and moves to the dripper after 6 seconds.
            SwitchPowder(true);
            Observable.Timer(TimeSpan.FromSeconds(6))
                      .SubscribeOnCompleted(() => { SwitchPowder(false); })
                      .AddTo(this);
            PlayAnimation("DripStart");
        }

        public void SpoonNormal()
        {
            m_CoffeeBeanAnimator.SetTrigger("Scoop");
            PlayAnimation("SpoonNormal");
        }

        public void CanisterChoice()
        {
            // The clamped index picks the prop Canister0, Canister1 or Canister2, and the same
            // value goes to the master animator so both animate the same canister.
            var index = GetOrSetDefaultValue(m_CanisterIndex, 0, 0, 2);
            m_PropCollection.GetProp<IAnimatableProp>($"Canister{index}").Animator.SetTrigger("CanisterChoice");
            m_MasterAnimator.SetInteger("CanisterIndex", index);
            PlayAnimation("CanisterChoice");
        }

        public void KettleStart()
        {
            var dripper = m_PropCollection.GetProp<IProp>("Dripper");
            // Puts the dripper at a fixed position and rotation about the y axis before the kettle
            // animation begins.
            dripper.Transform.position = new Vector3(-1.05238f, 1f, .67688f);
            dripper.Transform.rotation = Quaternion.Euler(0f, 154.416f, 0f);
            PlayAnimation("KettleIdle");

            // Per-frame driver: PourSpeed is 1 for the first 5 seconds and 0 from 5 to 6 seconds;
            // after that, isFinished ends the subscription through TakeUntil. For example, at 5.5
            // seconds both animators read 0, and they keep 0 afterwards.
            var elapsedTime = 0f;
            var isFinished  = new AsyncSubject<Unit>();
            Observable.EveryUpdate()
                      .TakeUntil(isFinished)
                      .Subscribe(_ =>
                       {
                           elapsedTime += Time.deltaTime;

                           if (elapsedTime < 5)
                           {
                               m_MasterAnimator.SetFloat("PourSpeed", 1);
                               m_WaterAnimator.SetFloat("PourSpeed", 1);
                           }
                           else if (elapsedTime < 6)
                           {
                               m_MasterAnimator.SetFloat("PourSpeed", 0);
                               m_WaterAnimator.SetFloat("PourSpeed", 0);
                           }
                           else
                           {
                               isFinished.OnNext(Unit.Default);
                               isFinished.OnCompleted();
                           }
                       })
                      .AddTo(this);
        }

        public void KettleStop()
        {
            PlayAnimation("KettleStop");
        }

        public void DripShake()
        {
            PlayAnimation("DripShake");
        }

        public void RotateMill()
        {
            PlayAnimation("MillRotation");
            var millAnimator = m_PropCollection.GetProp<IAnimatableProp>("Mill").Animator;
            millAnimator.SetTrigger("MillRotation");

            // Both animators' progress is set manually from rate = elapsed / 4.0333333, which
            // keeps mill and master in step. For example, rate is about 0.496 after 2 seconds and
            // reaches 1 at about 4.03 seconds. The last frame can pass a rate slightly above 1
            // before the subscription stops.
            var elapsedTime = 0f;
            var isFinished  = new AsyncSubject<Unit>();
            Observable.EveryUpdate()
                      .TakeUntil(isFinished)
                      .Subscribe(_ =>
                       {
                           elapsedTime += Time.deltaTime;

                           var rate = elapsedTime / 4.0333333f;

                           millAnimator.SetFloat("MillRotationMotionTime", rate);
                           m_MasterAnimator.SetFloat("MillRotationMotionTime", rate);

                           if (rate >= 1)
                           {
                               isFinished.OnNext(Unit.Default);
                               isFinished.OnCompleted();
                           }
                       })
                      .AddTo(this);
        }

        public void Pour()
        {
            var dripper = m_PropCollection.GetProp<IDripper>("Dripper");
            // Powder stays on the dripper for 5/3 seconds, about 1.67 seconds.
            dripper.SetPowder(true);
            Observable.Timer(TimeSpan.FromSeconds(5 / 3f))
                      .SubscribeOnCompleted(() => { dripper.SetPowder(false); })
                      .AddTo(this);

            var coffeeCup = m_PropCollection.GetProp<ICoffeeCup>("Cup");
            // The cup is emptied at once and shows coffee again after 25/6 seconds, about 4.17
            // seconds.
            coffeeCup.SetCoffee(false);
            Observable.Timer(TimeSpan.FromSeconds(25 / 6f))
                      .SubscribeOnCompleted(() => { coffeeCup.SetCoffee(true); })
                      .AddTo(this);

            // Runs two FOV transitions in sequence, first with 35 (36 - 1) and then with 53.6. The
            // second is skipped if the component is destroyed during the first.
            UniTask.Void(async token =>
            {
                await m_CameraFovTweener.StartTransition(36 - 1, .2f, 1.2f / .9f, false, default);
                if (token.IsCancellationRequested) { return; }
                await m_CameraFovTweener.StartTransition(53.6f, .2f, 2.37f / .9f, false, default);
            }, CancellationTokenOnDestroy);
            
            m_PaperFilterAnimator.SetTrigger("CupFill");
            PlayAnimation("CupFill");
        }

        public void MillStart()
        {
            // Always animates Canister1, whatever index CanisterChoice last used.
            m_PropCollection.GetProp<IAnimatableProp>("Canister1").Animator.SetTrigger("MillStart");

            PlayAnimation("MillStart");
            var millAnimator = m_PropCollection.GetProp<IAnimatableProp>("Mill").Animator;
            millAnimator.SetTrigger("MillStart");
        }
    }
}
