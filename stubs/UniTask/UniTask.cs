// Stand-in for UniTask (Cysharp.Threading.Tasks): awaitables over Task whose waits count frames and game time of the loop (UniTask is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        Initialization, LastInitialization, EarlyUpdate, LastEarlyUpdate, FixedUpdate, LastFixedUpdate, PreUpdate, LastPreUpdate,
        Update, LastUpdate, PreLateUpdate, LastPreLateUpdate, PostLateUpdate, LastPostLateUpdate, TimeUpdate, LastTimeUpdate,
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        readonly Task m_Task;
        public UniTask(Task task) => m_Task = task;
        public Task AsTask() => m_Task ?? Task.CompletedTask;
        public TaskAwaiter GetAwaiter() => AsTask().GetAwaiter();
        public bool IsCompleted => AsTask().IsCompleted;
        /// <summary>Completes with true instead of throwing when the task is cancelled.</summary>
        public UniTask<bool> SuppressCancellationThrow() => new UniTask<bool>(Suppress(AsTask()));
        static async Task<bool> Suppress(Task task) { try { await task; return false; } catch (OperationCanceledException) { return true; } }

        public static UniTask CompletedTask => default;
        public static UniTask<T> FromResult<T>(T value) => new UniTask<T>(Task.FromResult(value));
        public static UniTask FromException(Exception exception) => new UniTask(Task.FromException(exception));
        public static UniTask FromCanceled(CancellationToken cancellationToken = default) =>
            new UniTask(Task.FromCanceled(cancellationToken.IsCancellationRequested ? cancellationToken : new CancellationToken(true)));

        /// <summary>Completes once the condition holds, checked every frame after Update; cancelling throws OperationCanceledException.</summary>
        internal static UniTask When(Func<bool> ready, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested) return FromCanceled(cancellationToken);
            var source = new TaskCompletionSource<bool>();
            CancellationTokenRegistration registration = default;
            var wait = Engine.When(ready, () => { registration.Dispose(); source.TrySetResult(true); });
            if (cancellationToken.CanBeCanceled)
                registration = cancellationToken.Register(() => { wait.Dispose(); source.TrySetCanceled(cancellationToken); });
            return new UniTask(source.Task);
        }

        public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            int frame = Time.frameCount + delayFrameCount;
            return When(() => Time.frameCount >= frame, cancellationToken);
        }
        public static UniTask NextFrame(CancellationToken cancellationToken = default) => DelayFrame(1, PlayerLoopTiming.Update, cancellationToken);
        public static UniTask NextFrame(PlayerLoopTiming timing, CancellationToken cancellationToken = default) => DelayFrame(1, timing, cancellationToken);
        public static UniTask Yield(CancellationToken cancellationToken = default) => DelayFrame(1, PlayerLoopTiming.Update, cancellationToken);
        public static UniTask Yield(PlayerLoopTiming timing, CancellationToken cancellationToken = default) => DelayFrame(1, timing, cancellationToken);
        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) =>
            Delay(TimeSpan.FromMilliseconds(millisecondsDelay), ignoreTimeScale, delayTiming, cancellationToken);
        /// <summary>Waits game time: scaled unless ignoreTimeScale.</summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            float Now() => ignoreTimeScale ? Time.unscaledTime : Time.time;
            float due = Now() + (float)delayTimeSpan.TotalSeconds;
            return When(() => Now() >= due - 1e-5f, cancellationToken);
        }
        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) =>
            predicate() ? CompletedTask : When(predicate, cancellationToken);
        public static UniTask WaitWhile(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) =>
            WaitUntil(() => !predicate(), timing, cancellationToken);

        public static UniTask WhenAll(IEnumerable<UniTask> tasks) => new UniTask(Task.WhenAll(tasks.Select(t => t.AsTask())));
        public static UniTask WhenAll(params UniTask[] tasks) => WhenAll((IEnumerable<UniTask>)tasks);
        public static UniTask<T[]> WhenAll<T>(IEnumerable<UniTask<T>> tasks) => new UniTask<T[]>(Task.WhenAll(tasks.Select(t => t.AsTask())));
        public static UniTask<T[]> WhenAll<T>(params UniTask<T>[] tasks) => WhenAll((IEnumerable<UniTask<T>>)tasks);
        /// <summary>Completes with the index of the first task that completes.</summary>
        public static UniTask<int> WhenAny(params UniTask[] tasks) => new UniTask<int>(Any(tasks.Select(t => t.AsTask()).ToArray()));
        static async Task<int> Any(Task[] tasks) { var first = await Task.WhenAny(tasks); await first; return Array.IndexOf(tasks, first); }

        public static void Void(Func<CancellationToken, UniTaskVoid> asyncAction, CancellationToken cancellationToken) => asyncAction(cancellationToken);
        public static void Void(Func<UniTaskVoid> asyncAction) => asyncAction();
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        readonly Task<T> m_Task;
        public UniTask(Task<T> task) => m_Task = task;
        public Task<T> AsTask() => m_Task ?? Task.FromResult(default(T));
        public TaskAwaiter<T> GetAwaiter() => AsTask().GetAwaiter();
        public bool IsCompleted => AsTask().IsCompleted;
        public UniTask AsUniTask() => new UniTask(AsTask());
        public static implicit operator UniTask(UniTask<T> task) => task.AsUniTask();
    }

    /// <summary>A fire-and-forget async method: what it throws is reported to the engine.</summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        public void Forget() { }
    }

    public class UniTaskCompletionSource
    {
        readonly TaskCompletionSource<bool> m_Source = new();
        public UniTask Task => new UniTask(m_Source.Task);
        public bool TrySetResult() => m_Source.TrySetResult(true);
        public bool TrySetCanceled(CancellationToken cancellationToken = default) => m_Source.TrySetCanceled(cancellationToken);
        public bool TrySetException(Exception exception) => m_Source.TrySetException(exception);
    }

    public class UniTaskCompletionSource<T>
    {
        readonly TaskCompletionSource<T> m_Source = new();
        public UniTask<T> Task => new UniTask<T>(m_Source.Task);
        public bool TrySetResult(T result) => m_Source.TrySetResult(result);
        public bool TrySetCanceled(CancellationToken cancellationToken = default) => m_Source.TrySetCanceled(cancellationToken);
        public bool TrySetException(Exception exception) => m_Source.TrySetException(exception);
    }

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
        /// <summary>Runs the task without awaiting it; an exception other than cancellation is reported to the engine.</summary>
        public static void Forget(this UniTask task) => Observe(task.AsTask());
        public static void Forget<T>(this UniTask<T> task) => Observe(task.AsTask());
        public static UniTask AsUniTask(this Task task) => new UniTask(task);
        public static UniTask<T> AsUniTask<T>(this Task<T> task) => new UniTask<T>(task);
        public static CancellationToken GetCancellationTokenOnDestroy(this Component component) => component.gameObject.DestroyToken;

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
}

namespace Cysharp.Threading.Tasks.Linq
{
    /// <summary>The namespace exists for its importers; no async enumerable is used.</summary>
    public static class UniTaskAsyncEnumerable { }
}
