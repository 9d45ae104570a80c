// Stand-in for UniRx.Triggers: update, destroy and animator state-machine triggers (UniRx is not available here).
using System;
using UnityEngine;

namespace UniRx.Triggers;

public static class ObservableTriggerExtensions
{
    public static IObservable<Unit> UpdateAsObservable(this Component component) =>
        (component.GetComponent<ObservableUpdateTrigger>() ?? component.gameObject.AddComponent<ObservableUpdateTrigger>()).UpdateAsObservable();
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
    /// <summary>
    /// Carries only the state info; UniRx's OnStateInfo also gives the animator and the layer
    /// index.
    /// </summary>
    public class OnStateInfo
    {
        public OnStateInfo(AnimatorStateInfo stateInfo) => StateInfo = stateInfo;
        public AnimatorStateInfo StateInfo { get; }
    }

    Subject<OnStateInfo> m_Exit;
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => m_Exit?.OnNext(new OnStateInfo(stateInfo));
    public IObservable<OnStateInfo> OnStateExitAsObservable() => m_Exit ??= new Subject<OnStateInfo>();
}
