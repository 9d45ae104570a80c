// Stand-in for UniRx's subjects, disposables and reactive properties, handing on to System.Reactive (UniRx is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Rx = System.Reactive.Subjects;
using RxDisposables = System.Reactive.Disposables;

namespace UniRx;

public readonly struct Unit
{
    public static readonly Unit Default = default;
}

public sealed class Subject<T> : Rx.ISubject<T>, IDisposable
{
    readonly Rx.Subject<T> m_Inner = new();
    public void OnNext(T value) => m_Inner.OnNext(value);
    public void OnError(Exception error) => m_Inner.OnError(error);
    public void OnCompleted() => m_Inner.OnCompleted();
    public IDisposable Subscribe(IObserver<T> observer) => m_Inner.Subscribe(observer);
    public void Dispose() => m_Inner.Dispose();
}

public sealed class AsyncSubject<T> : Rx.ISubject<T>, IDisposable
{
    readonly Rx.AsyncSubject<T> m_Inner = new();
    public void OnNext(T value) => m_Inner.OnNext(value);
    public void OnError(Exception error) => m_Inner.OnError(error);
    public void OnCompleted() => m_Inner.OnCompleted();
    public IDisposable Subscribe(IObserver<T> observer) => m_Inner.Subscribe(observer);
    public void Dispose() => m_Inner.Dispose();
}

public interface IReadOnlyReactiveProperty<T> : IObservable<T> { T Value { get; } }

[Serializable]
public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
{
    readonly Rx.BehaviorSubject<T> m_Subject;
    public ReactiveProperty() : this(default) { }
    public ReactiveProperty(T initialValue) => m_Subject = new Rx.BehaviorSubject<T>(initialValue);
    public T Value
    {
        // This reads the inner BehaviorSubject, so after Dispose it throws
        // ObjectDisposedException, unlike UniRx's ReactiveProperty, which keeps returning its last
        // value.
        get => m_Subject.Value;
        set { if (!EqualityComparer<T>.Default.Equals(m_Subject.Value, value)) m_Subject.OnNext(value); }
    }
    public IDisposable Subscribe(IObserver<T> observer) => m_Subject.Subscribe(observer);
    public void Dispose() { m_Subject.OnCompleted(); m_Subject.Dispose(); }
}

public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
{
    readonly RxDisposables.CompositeDisposable m_Inner = new();
    public int Count => m_Inner.Count;
    public bool IsReadOnly => false;
    public void Add(IDisposable item) => m_Inner.Add(item);
    public bool Remove(IDisposable item) => m_Inner.Remove(item);
    public void Clear() => m_Inner.Clear();
    public bool Contains(IDisposable item) => m_Inner.Contains(item);
    public void CopyTo(IDisposable[] array, int arrayIndex) => m_Inner.CopyTo(array, arrayIndex);
    public IEnumerator<IDisposable> GetEnumerator() => m_Inner.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    public void Dispose() => m_Inner.Dispose();
}

public sealed class CancellationDisposable : IDisposable
{
    readonly RxDisposables.CancellationDisposable m_Inner;
    public CancellationDisposable() => m_Inner = new RxDisposables.CancellationDisposable();
    public CancellationToken Token => m_Inner.Token;
    public void Dispose() => m_Inner.Dispose();
}

public static class Disposable
{
    public static IDisposable Create(Action disposeAction) => RxDisposables.Disposable.Create(disposeAction);
}
