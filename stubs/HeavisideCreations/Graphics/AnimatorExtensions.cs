// Stand-in for the HeavisideCreations framework's Animator helpers (the framework is not available here).
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace HeavisideCreations.Graphics;

public static class AnimatorExtensions
{
    /// <summary>
    /// Waits until the animator has left the state (one that is not entered within a frame counts as left).
    /// Returns early, without throwing, on cancellation or when the animator is destroyed.
    /// </summary>
    public static async UniTask WaitStateExit(this Animator animator, string stateName, CancellationToken cancellationToken)
    {
        var isEntered = false;
        for (var frame = 0; !cancellationToken.IsCancellationRequested && animator != null; frame++)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(stateName)) isEntered = true;
            else if (isEntered || frame > 1) return;
            await UniTask.DelayFrame(1, PlayerLoopTiming.Update, CancellationToken.None);
        }
    }

    /// <summary>Sets the trigger and waits until the state it enters (stateName, else the trigger's name) is left.</summary>
    public static UniTask PlayAnimation(this Animator animator, string triggerName, string stateName = null, CancellationToken cancellationToken = default)
    {
        animator.SetTrigger(triggerName);
        return animator.WaitStateExit(stateName ?? triggerName, cancellationToken);
    }
}
