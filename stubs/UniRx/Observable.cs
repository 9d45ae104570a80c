// Stand-in for UniRx's Observable factories and operators, handing on to System.Reactive; time and frames are the game loop's (UniRx is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx;

public static class Observable
{
    public static IObservable<T> Never<T>() => Rx.Never<T>();
    public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Rx.Create(subscribe);

    /// <summary>Emits 0 once dueTime of game time (scaled) has passed, then completes.</summary>
    public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Create<long>(observer =>
    {
        float due = Time.time + (float)dueTime.TotalSeconds;
        return Engine.When(() => Time.time >= due, () => { observer.OnNext(0); observer.OnCompleted(); });
    });

    public static IObservable<long> EveryUpdate() => Rx.Create<long>(observer =>
    {
        long count = 0;
        return Engine.EveryUpdate(() => observer.OnNext(count++));
    });

    public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
    public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);
    /// <summary>UniRx's First: the first value as an observable (fails if the source completes empty).</summary>
    public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);
    public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) => Rx.TakeUntil(source, other);
    public static IObservable<T> StartWith<T>(this IObservable<T> source, params T[] values) => Rx.StartWith(source, values);
    public static System.Reactive.Subjects.AsyncSubject<T> GetAwaiter<T>(this IObservable<T> source) => Rx.GetAwaiter(source);
}

public static class ObservableExtensions
{
    /// <summary>
    /// For files that import UniRx without System; where both are imported, System's overload (no optional
    /// argument) is the better match, so the call stays unambiguous.
    /// </summary>
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Unit _ = default) =>
        System.ObservableExtensions.Subscribe(source, onNext);
    public static IDisposable SubscribeOnCompleted<T>(this IObservable<T> source, Action onCompleted) =>
        System.ObservableExtensions.Subscribe(source, _ => { }, onCompleted);
}

public static class DisposableExtensions
{
    public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
    {
        gameObjectComponent.gameObject.OnDestroyed(disposable.Dispose);
        return disposable;
    }
    public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
    {
        container.Add(disposable);
        return disposable;
    }
}
