// Stand-in for the HeavisideCreations framework's game-time waits (the framework is not available here).
using System;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace HeavisideCreations.Time;

public static class TimerFactory
{
    /// <summary>Waits the seconds of scaled game time (not counting while pausable is paused); returns early, without throwing, on cancellation.</summary>
    public static UniTask WaitWithUnityTime(float seconds, IReadOnlyPausable pausable = null, CancellationToken cancellationToken = default) =>
        Run(seconds, 0f, pausable, cancellationToken, null);

    /// <summary>
    /// Counts game time frame by frame: after the delay, apply gets the progress (0..1] each frame, ending with 1.
    /// Cancellation returns at the next frame without applying.
    /// </summary>
    internal static async UniTask Run(float duration, float delay, IReadOnlyPausable pausable, CancellationToken token, Action<float> apply)
    {
        var time = -delay;
        while (time < duration)
        {
            await UniTask.DelayFrame(1, PlayerLoopTiming.Update, CancellationToken.None);
            if (token.IsCancellationRequested) return;
            if (pausable == null || !pausable.IsPausing.Value) time += UnityEngine.Time.deltaTime;
            if (time > 0f && time < duration) apply?.Invoke(time / duration);
        }
        if (!token.IsCancellationRequested) apply?.Invoke(1f);
    }
}
