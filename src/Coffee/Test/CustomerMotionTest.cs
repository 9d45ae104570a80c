/*
 * Scene starter for triggering customer-side and brewing motions on the master animator by hand.
 * Start creates the prop collection under m_PropRoot, binds the camera to the master's camera
 * locator and gives the collection to the locator controller; unlike CoffeeMotionTest, it starts
 * no music. The public methods set animator triggers through PlayAnimation, and some also drive
 * props, with mill progress and pour timing handled by UniRx streams added to this component. The
 * mill and dripper come from the prop collection, while the canister animator is set in the
 * inspector.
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
using Object = UnityEngine.Object;

namespace Fensalix.Coffee.Test
{
    [DefaultExecutionOrder(-2)]
    internal sealed class CustomerMotionTest : SceneStarter
    {
        public override IEnumerable<string> AdditiveScene => new[] { "Cafe" };

        [SerializeField] Transform m_PropRoot;

        [SerializeField] HumanLocatorController m_MasterLocatorController;

        [SerializeField] LocatorBinder m_CameraBinder;

        [SerializeField] Animator m_MasterAnimator;

        [SerializeField] Animator m_WaterAnimator;

        [SerializeField] Animator m_CoffeeBeanAnimator;

        [SerializeField] Animator m_PaperFilterAnimator;
        
        /// <summary>
        /// Animated by MillStart; it comes from the inspector instead of a Canister lookup in the
        /// prop collection.
        /// </summary>
        [SerializeField] Animator m_CanisterAnimator;

        ObservableStateMachineTrigger m_StateMachineTrigger;
        IPropCollection               m_PropCollection;

        void Start()
        {
            var collection = PropCollectionFactory.CreatePropCollection();
            // Initialization is not awaited, and the token from CancellationTokenOnDestroy cancels
            // it when this component is destroyed.
            collection.InitializePropsAsync(m_PropRoot, CancellationTokenOnDestroy).Forget();
            m_PropCollection = collection;

            m_MasterAnimator.keepAnimatorControllerStateOnDisable = true;
            // PlayAnimation relies on this behaviour, and GetBehaviour gives null when the
            // controller does not have one.
            m_StateMachineTrigger = m_MasterAnimator.GetBehaviour<ObservableStateMachineTrigger>();

            //カメラのアニメーション
            m_CameraBinder.Bind(
                m_MasterLocatorController.CameraLocator,
                null,
                Quaternion.Euler(0f, 180f, 0f));

            //スワップの有効化
            m_MasterLocatorController.LocatorBinderCollection = (ILocatorBinderCollection)m_PropCollection;
        }

        void SwitchPowder(bool isMillSide)
        {
            m_PropCollection.GetProp<IMill>("Mill").SetPowder(isMillSide);
            m_PropCollection.GetProp<IDripper>("Dripper").SetPowder(!isMillSide);
        }

        /// <summary>
        /// Creates the exit observable before setting the trigger. It emits once when the state
        /// named stateName exits, or the state named name when stateName is null.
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

        /// <summary>
        /// TalkIdle, Grip and SwingArm only set the master trigger of the same name.
        /// </summary>
        public void TalkIdle()
        {
            PlayAnimation("TalkIdle");
        }

        public void Grip()
        {
            PlayAnimation("Grip");
        }

        public void SwingArm()
        {
            PlayAnimation("SwingArm");
        }

        public void KettleStart()
        {
            // Starts the water animator together with the master's KettleStart trigger, with no
            // per-frame pour-speed control.
            m_WaterAnimator.SetTrigger("Start");
            PlayAnimation("KettleStart");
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

            // Progress is rate = elapsed / 4.0333333, written to both the mill and master
            // animators each frame. For example, rate is 0.5 at about 2.02 seconds, and the stream
            // stops once rate reaches 1.
            var elapsedTime = 0f;
            var isFinished = new AsyncSubject<Unit>();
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
            // Powder is shown on the dripper for 5/3 seconds, about 1.67 seconds.
            dripper.SetPowder(true);
            Observable.Timer(TimeSpan.FromSeconds(5 / 3f))
                      .SubscribeOnCompleted(() => { dripper.SetPowder(false); })
                      .AddTo(this);

            var coffeeCup = m_PropCollection.GetProp<ICoffeeCup>("Cup");
            // The cup is emptied at once and shows coffee again after 4.5 seconds.
            coffeeCup.SetCoffee(false);
            Observable.Timer(TimeSpan.FromSeconds(4.5))
                      .SubscribeOnCompleted(() => { coffeeCup.SetCoffee(true); })
                      .AddTo(this);
            
            m_PaperFilterAnimator.SetTrigger("CupFill");
            PlayAnimation("CupFill");
        }

        public void MillStart()
        {
            // The canister and master triggers are set, but the mill's own animator is not
            // triggered here.
            m_CanisterAnimator.SetTrigger("MillStart");

            PlayAnimation("MillStart");
        }
    }
}
