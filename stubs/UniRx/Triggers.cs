// Stand-in for UniRx.Triggers: update, destroy and animator state-machine triggers (UniRx is not available here).
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        /// <summary>Emits on each Update of the component's GameObject while it is active.</summary>
        public static IObservable<Unit> UpdateAsObservable(this Component component) =>
            (component.GetComponent<ObservableUpdateTrigger>() ?? component.gameObject.AddComponent<ObservableUpdateTrigger>()).UpdateAsObservable();

        /// <summary>Emits once, and completes, when the component's GameObject is destroyed.</summary>
        public static IObservable<Unit> OnDestroyAsObservable(this Component component) => Observable.Create<Unit>(observer =>
        {
            bool live = true;
            component.gameObject.OnDestroyed(() => { if (live) { observer.OnNext(Unit.Default); observer.OnCompleted(); } });
            return Disposable.Create(() => live = false);
        });
    }

    public class ObservableUpdateTrigger : MonoBehaviour
    {
        Subject<Unit> m_Update;
        void Update() => m_Update?.OnNext(Unit.Default);
        void OnDestroy() => m_Update?.OnCompleted();
        public IObservable<Unit> UpdateAsObservable() => m_Update ??= new Subject<Unit>();
    }

    public class ObservableStateMachineTrigger : StateMachineBehaviour
    {
        public class OnStateInfo
        {
            public OnStateInfo(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => (Animator, StateInfo, LayerIndex) = (animator, stateInfo, layerIndex);
            public Animator Animator { get; }
            public AnimatorStateInfo StateInfo { get; }
            public int LayerIndex { get; }
        }

        Subject<OnStateInfo> m_Enter, m_Exit, m_Update;
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => m_Enter?.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => m_Exit?.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => m_Update?.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        public IObservable<OnStateInfo> OnStateEnterAsObservable() => m_Enter ??= new Subject<OnStateInfo>();
        public IObservable<OnStateInfo> OnStateExitAsObservable() => m_Exit ??= new Subject<OnStateInfo>();
        public IObservable<OnStateInfo> OnStateUpdateAsObservable() => m_Update ??= new Subject<OnStateInfo>();
    }
}
