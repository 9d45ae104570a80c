// Stand-in for the HeavisideCreations framework's tweeners (the framework is not available here).
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Time;
using UnityEngine;

namespace HeavisideCreations.Tween;

/// <summary>A tween runs on game time, stops advancing while paused and returns early, without throwing, on cancellation or destroy.</summary>
public abstract class TweenerBase : PausableBehaviour
{
    protected async UniTask Tween(float duration, float delay, CancellationToken token, Action<float> apply)
    {
        using var linked = CancellationTokenSource.CreateLinkedTokenSource(token, CancellationTokenOnDestroy);
        await TimerFactory.Run(duration, delay, this, linked.Token, apply);
    }
}

/// <summary>Fades the CanvasGroup of its object.</summary>
public sealed class AlphaTweener : TweenerBase
{
    private CanvasGroup Group => GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>();

    public void SetAlpha(float alpha) => Group.alpha = alpha;

    /// <summary>Moves alpha from its current value to `to` over duration seconds, after delay seconds.</summary>
    public UniTask StartTransition(float to, float duration, float delay, bool isForward = true, CancellationToken cancellationToken = default)
    {
        var group = Group;
        var from = group.alpha;
        return Tween(duration, delay, cancellationToken, t => group.alpha = Mathf.Lerp(from, to, t));
    }
}

/// <summary>Moves its object's position (local unless isWorldSpace).</summary>
public sealed class PositionTweener : TweenerBase
{
    public UniTask StartTransition(Vector3 to, bool isWorldSpace, float duration, float delay = 0f, CancellationToken token = default)
    {
        var from = isWorldSpace ? transform.position : transform.localPosition;
        return Tween(duration, delay, token, t =>
        {
            var position = Vector3.Lerp(from, to, t);
            if (isWorldSpace) transform.position = position;
            else transform.localPosition = position;
        });
    }
}

/// <summary>Changes the field of view of the Camera on its object over duration seconds, after delay seconds (delay comes first).</summary>
public sealed class FovTweener : TweenerBase
{
    public UniTask StartTransition(float to, float delay, float duration, bool isForward = true, CancellationToken cancellationToken = default)
    {
        var camera = GetComponent<UnityEngine.Camera>();
        var from = camera.fieldOfView;
        return Tween(duration, delay, cancellationToken, t => camera.fieldOfView = Mathf.Lerp(from, to, t));
    }
}
