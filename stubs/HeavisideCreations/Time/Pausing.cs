// Stand-in for the HeavisideCreations framework's pausing and clocks (the framework is not available here).
using System;
using System.Collections.Generic;
using UniRx;

namespace HeavisideCreations.Time;

public interface IPausable
{
    void Pause();
    void Resume();
}

public interface IReadOnlyPausable
{
    IReadOnlyReactiveProperty<bool> IsPausing { get; }
}

/// <summary>A clock whose ticks (the game delta time of a frame) stop while it is paused.</summary>
public interface IPausableClock : IPausable, IReadOnlyPausable, IDisposable
{
    IObservable<float> Ticked { get; }
}

public static class ClockFactory
{
    /// <summary>A clock that ticks once per frame with Time.deltaTime.</summary>
    public static IPausableClock CreateUnityUpdateClock() => new UnityUpdateClock();

    private sealed class UnityUpdateClock : IPausableClock
    {
        private readonly ReactiveProperty<bool> m_IsPausing = new(false);
        private readonly Subject<float> m_Ticked = new();
        private readonly IDisposable m_Update;

        public UnityUpdateClock()
        {
            m_Update = Observable.EveryUpdate().Subscribe(_ =>
            {
                if (!m_IsPausing.Value) m_Ticked.OnNext(UnityEngine.Time.deltaTime);
            });
        }

        public IObservable<float> Ticked => m_Ticked;
        public IReadOnlyReactiveProperty<bool> IsPausing => m_IsPausing;
        public void Pause() => m_IsPausing.Value = true;
        public void Resume() => m_IsPausing.Value = false;
        public void Dispose() => m_Update.Dispose();
    }
}

public static class IPausableExtensions
{
    /// <summary>Pauses and resumes the target with the source.</summary>
    public static IDisposable Subscribe(this IReadOnlyPausable source, IPausable target) =>
        source.IsPausing.Subscribe(isPausing =>
        {
            if (isPausing) target.Pause();
            else target.Resume();
        });
}

/// <summary>Pauses and resumes every pausable added to it; one added while paused is paused at once.</summary>
public sealed class CompositePausables : IPausable
{
    private readonly List<IPausable> m_Pausables = new();
    private bool m_isPausing;

    public IDisposable Add(IPausable pausable)
    {
        m_Pausables.Add(pausable);
        if (m_isPausing) pausable.Pause();
        return System.Reactive.Disposables.Disposable.Create(() => m_Pausables.Remove(pausable));
    }

    public void Pause()
    {
        m_isPausing = true;
        foreach (var pausable in m_Pausables.ToArray()) pausable.Pause();
    }

    public void Resume()
    {
        m_isPausing = false;
        foreach (var pausable in m_Pausables.ToArray()) pausable.Resume();
    }
}

public class PausableBehaviour : MonoBehaviourEx, IPausable, IReadOnlyPausable
{
    private readonly ReactiveProperty<bool> m_IsPausing = new(false);

    public IReadOnlyReactiveProperty<bool> IsPausing => m_IsPausing;
    public void Pause() => m_IsPausing.Value = true;
    public void Resume() => m_IsPausing.Value = false;
}
