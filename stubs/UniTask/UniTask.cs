// Stand-in for UniTask (Cysharp.Threading.Tasks): awaitables over Task whose waits count frames and game time of the loop (UniTask is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks;

public enum PlayerLoopTiming { Update }

/// <summary>
/// Because this wraps a Task, it can be awaited more than once, unlike a real UniTask, which may be
/// awaited only once; a default value counts as already completed.
/// </summary>
[AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
public readonly struct UniTask
{
    readonly Task m_Task;
    public UniTask(Task task) => m_Task = task;
    public Task AsTask() => m_Task ?? Task.CompletedTask;
    public TaskAwaiter GetAwaiter() => AsTask().GetAwaiter();
    public static UniTask CompletedTask => default;

    /// <summary>Completes with true when cancelled, instead of throwing.</summary>
    public UniTask<bool> SuppressCancellationThrow() => new UniTask<bool>(AsTask().ContinueWith(task =>
    {
        if (task.IsCanceled) return true;
        task.GetAwaiter().GetResult();
        return false;
    }, TaskContinuationOptions.ExecuteSynchronously));

    /// <summary>Completes once the condition holds, checked every frame after Update; cancelling throws OperationCanceledException.</summary>
    internal static UniTask When(Func<bool> ready, CancellationToken cancellationToken)
    {
        var source = new TaskCompletionSource<bool>();
        CancellationTokenRegistration registration = default;
        var wait = Engine.When(ready, () => { registration.Dispose(); source.TrySetResult(true); });
        if (cancellationToken.CanBeCanceled)
            registration = cancellationToken.Register(() => { wait.Dispose(); source.TrySetCanceled(cancellationToken); });
        return new UniTask(source.Task);
    }

    /// <summary>
    /// delayTiming is ignored here: only Update exists, and the frame count is checked once per
    /// frame after Update.
    /// </summary>
    public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
    {
        int frame = Time.frameCount + delayFrameCount;
        return When(() => Time.frameCount >= frame, cancellationToken);
    }
    public static UniTask WhenAll(IEnumerable<UniTask> tasks) => new UniTask(Task.WhenAll(tasks.Select(t => t.AsTask())));
    public static void Void(Func<CancellationToken, UniTaskVoid> asyncAction, CancellationToken cancellationToken) => asyncAction(cancellationToken);
}

[AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
public readonly struct UniTask<T>
{
    readonly Task<T> m_Task;
    public UniTask(Task<T> task) => m_Task = task;
    public Task<T> AsTask() => m_Task ?? Task.FromResult(default(T));
    public TaskAwaiter<T> GetAwaiter() => AsTask().GetAwaiter();
}

/// <summary>A fire-and-forget async method: what it throws is reported to the engine.</summary>
[AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
public readonly struct UniTaskVoid { }

public static class Progress
{
    public static IProgress<T> Create<T>(Action<T> handler) => new Handler<T>(handler);
    sealed class Handler<T> : IProgress<T>
    {
        readonly Action<T> m_Handler;
        public Handler(Action<T> handler) => m_Handler = handler;
        public void Report(T value) => m_Handler(value);
    }
}

public static class UniTaskExtensions
{
    /// <summary>
    /// Faults go to the engine's error report, with cancellations skipped, rather than to
    /// UniTaskScheduler.UnobservedTaskException.
    /// </summary>
    public static void Forget(this UniTask task) => Observe(task.AsTask());
    public static void Forget<T>(this UniTask<T> task) => Observe(task.AsTask());

    static void Observe(Task task)
    {
        if (task.IsCompleted) Report(task);
        else task.GetAwaiter().OnCompleted(() => Report(task));
    }
    static void Report(Task task)
    {
        if (task.IsFaulted) foreach (var e in task.Exception.InnerExceptions) Builders.Report(e);
    }
}
