// Stand-in for the HeavisideCreations framework's state machines (the framework is not available here).
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Time;
using UniRx;

namespace HeavisideCreations.StateMachine;

/// <summary>A state is updated each tick until it is finished, then disposed.</summary>
public interface IState : IDisposable
{
    bool IsFinished { get; }
    void Update(float deltaSeconds);
}

/// <summary>Runs the yielded states one after another; the machine finishes when the sequence ends.</summary>
public abstract class StateMachineBase : IState, IPausable, IReadOnlyPausable
{
    private readonly ReactiveProperty<bool> m_IsPausing = new(false);
    private IEnumerator<IState> m_States;
    private IState m_Current;

    public bool IsFinished { get; protected set; }
    public IReadOnlyReactiveProperty<bool> IsPausing => m_IsPausing;

    protected abstract IEnumerable<IState> GetStateEnumerable();

    /// <summary>Updates the current state; a finished state is disposed and the next one starts at the next tick.</summary>
    public void Update(float deltaSeconds)
    {
        if (IsFinished || m_IsPausing.Value) return;
        if (m_Current == null)
        {
            m_States ??= GetStateEnumerable().GetEnumerator();
            if (!m_States.MoveNext())
            {
                IsFinished = true;
                return;
            }
            m_Current = m_States.Current;
        }
        m_Current.Update(deltaSeconds);
        if (!m_Current.IsFinished) return;
        m_Current.Dispose();
        m_Current = null;
    }

    public void Pause()
    {
        m_IsPausing.Value = true;
        (m_Current as IPausable)?.Pause();
    }

    public void Resume()
    {
        m_IsPausing.Value = false;
        (m_Current as IPausable)?.Resume();
    }

    public virtual void Dispose()
    {
        m_Current?.Dispose();
        m_Current = null;
        m_States?.Dispose();
    }
}

/// <summary>Runs the task on its first update and finishes when it ends; disposing cancels its token.</summary>
public sealed class AsyncState : IState
{
    private readonly Func<CancellationToken, UniTask> m_Task;
    private readonly CancellationTokenSource m_Cancellation = new();
    private bool m_isStarted;

    public AsyncState(Func<CancellationToken, UniTask> task) { m_Task = task; }

    public bool IsFinished { get; private set; }

    public void Update(float deltaSeconds)
    {
        if (m_isStarted) return;
        m_isStarted = true;
        RunAsync().Forget();
    }

    private async UniTask RunAsync()
    {
        try { await m_Task(m_Cancellation.Token); }
        finally { IsFinished = true; }
    }

    public void Dispose() => m_Cancellation.Cancel();
}

/// <summary>Runs the action on its first update and finishes.</summary>
public sealed class InstantState : IState
{
    private readonly Action m_Action;

    public InstantState(Action action) { m_Action = action; }

    public bool IsFinished { get; private set; }

    public void Update(float deltaSeconds)
    {
        if (IsFinished) return;
        IsFinished = true;
        m_Action();
    }

    public void Dispose() { }
}

/// <summary>A state whose UpdateImpl is skipped while paused; Disposables are disposed with the state.</summary>
public abstract class PausableStateBase : IState, IPausable, IReadOnlyPausable
{
    private readonly ReactiveProperty<bool> m_IsPausing = new(false);
    private readonly CompositeDisposable m_Disposables = new();

    public bool IsFinished { get; protected set; }
    public IReadOnlyReactiveProperty<bool> IsPausing => m_IsPausing;
    protected ICollection<IDisposable> Disposables => m_Disposables;

    public void Update(float deltaSeconds)
    {
        if (!m_IsPausing.Value) UpdateImpl(deltaSeconds);
    }

    protected virtual void UpdateImpl(float deltaSeconds) { }

    public void Pause() => m_IsPausing.Value = true;
    public void Resume() => m_IsPausing.Value = false;
    public virtual void Dispose() => m_Disposables.Dispose();
}

public static class StateExtensions
{
    /// <summary>Updates the state with each tick of the clock (pausing with it) and completes when the state finishes.</summary>
    public static IObservable<Unit> RunUntilFinish(this IState state, IPausableClock clock) =>
        Observable.Create<Unit>(observer =>
        {
            var disposables = new CompositeDisposable();
            if (state is IPausable pausable) clock.Subscribe(pausable).AddTo(disposables);
            clock.Ticked.Subscribe(deltaSeconds =>
            {
                if (state.IsFinished) return;
                state.Update(deltaSeconds);
                if (state.IsFinished) observer.OnCompleted();
            }).AddTo(disposables);
            return disposables;
        });
}
