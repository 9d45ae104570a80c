/*
 * Plays the ending as two sub-states that run in order. The first pauses the background and fades
 * the global fader from transparent to opaque. The second loads the staff roll, hides the fader,
 * waits for the staff roll animation to finish and then restores the opaque fader. Sharing the
 * fader through DayArgs lets the staff roll appear only once the screen is fully covered.
 */
using Fensalix.Bg;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Graphics;
using HeavisideCreations.StateMachine;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Fensalix.Day
{
    internal sealed class EndingState : StateMachineBase
    {
        private readonly DayArgs m_DayArgs;

        public EndingState(DayArgs dayArgs)
        {
            m_DayArgs = dayArgs;
        }

        protected override IEnumerable<IState> GetStateEnumerable()
        {
            // Yielded in order, so the staff roll only loads after the fade-out has completed.
            yield return new AsyncState(PrepareAsync);
            yield return new AsyncState(PlayStaffRollAsync);
        }

        private async UniTask PrepareAsync(CancellationToken cancellationToken)
        {
            // The background is paused before the fade so it stops changing behind the fader.
            ServiceLocator.Resolve<IBgManager>().Pause();

            m_DayArgs.GlobalFaderTweener.gameObject.SetActive(true);
            // Starts from alpha 0, so the transition fades in from a fully visible scene.
            m_DayArgs.GlobalFaderTweener.SetAlpha(0);
            await m_DayArgs.GlobalFaderTweener.StartTransition(1, 2, 0, false, cancellationToken);
        }

        private async UniTask PlayStaffRollAsync(CancellationToken cancellationToken)
        {
            using (var asset = await ServiceLocator.Resolve<IAssetLoader>()
                .InstantiateAsync("Day/StaffRoll", cancellationToken: cancellationToken))
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                await UniTask.DelayFrame(1, PlayerLoopTiming.Update, cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // The fader is opaque after PrepareAsync, so turning it off here reveals the staff
                // roll.
                m_DayArgs.GlobalFaderTweener.gameObject.SetActive(false);

                var animator = asset.Asset.GetComponentInChildren<Animator>();
                await animator.WaitStateExit("StaffRoll", cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // The fader is restored to full opacity before the using block disposes the staff
                // roll asset, so the screen stays covered when the staff roll goes away.
                m_DayArgs.GlobalFaderTweener.gameObject.SetActive(true);
                m_DayArgs.GlobalFaderTweener.SetAlpha(1);
            }
        }
    }
}
