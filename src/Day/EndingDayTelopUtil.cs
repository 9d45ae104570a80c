/*
 * Plays the ending-day telop by instantiating its prefab, waiting one update frame, switching the
 * global fader off and then waiting until the telop animator leaves its DayStart state. The using
 * block disposes the loaded asset handle on every exit, including early returns on cancellation.
 */
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Graphics;
using System.Threading;
using UnityEngine;

namespace Fensalix.Day
{
    internal static class EndingDayTelopUtil
    {
        public static async UniTask PlayEndingDayTelopAsync(DayArgs dayArgs, CancellationToken cancellationToken)
        {
            using (var asset = await ServiceLocator.Resolve<IAssetLoader>()
                .InstantiateAsync("Day/EndingDayTelop", cancellationToken: cancellationToken))
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // The one-frame wait gives the freshly instantiated telop an update before the
                // opaque fader covering it is removed.
                await UniTask.DelayFrame(1, PlayerLoopTiming.Update, cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                dayArgs.GlobalFaderTweener.gameObject.SetActive(false);

                var animator = asset.Asset.GetComponentInChildren<Animator>();
                await animator.WaitStateExit("DayStart", cancellationToken);
            }
        }
    }
}
