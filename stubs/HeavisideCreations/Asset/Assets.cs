// Stand-in for the HeavisideCreations framework's asset loading contracts (the framework is not available here).
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace HeavisideCreations.Asset;

/// <summary>Loads assets by address: the resource path of a prefab (`Resources/<address>.prefab.json`) or media asset.</summary>
public interface IAssetLoader
{
    /// <summary>Instantiates the prefab; disposing the handle destroys the instance.</summary>
    UniTask<IDisposableAsset<GameObject>> InstantiateAsync(string address, Transform parent = null, bool instantiateInWorldSpace = false, CancellationToken cancellationToken = default);

    UniTask<IDisposableAsset<T>> LoadAssetAsync<T>(string address, CancellationToken cancellationToken) where T : UnityEngine.Object;
}

public interface IDisposableAsset<out T> : IDisposable
{
    T Asset { get; }
}

public interface IAssetPreloader
{
    int PreloadAssetCount { get; }
    UniTask PreloadAssetAsync(IAssetLoader loader, IProgress<int> loadedCount);
}

/// <summary>A preloader that keeps what it loaded until disposed.</summary>
public interface IControllableAssetPreloader : IAssetPreloader, IDisposable
{
    void AddPreloadTask(IPreloadTask task);
}

public interface IPreloadTask
{
    UniTask<IDisposable> LoadAsync(IAssetLoader loader);
}

public interface IAssetCacheDictionary<TKey, TValue>
{
    /// <summary>The cached asset for the key, loaded now if it was not loaded yet (null if there is none).</summary>
    TValue GetData(TKey key);
}

/// <summary>Assets cached by key, each at the resource path prefix + key.</summary>
public class AssetCacheDictionary<TKey, TValue> : IAssetCacheDictionary<TKey, TValue> where TValue : UnityEngine.Object
{
    private readonly string m_Prefix;
    private readonly Dictionary<TKey, TValue> m_Data = new();

    public AssetCacheDictionary(string prefix) { m_Prefix = prefix; }

    internal bool IsLoaded(TKey key) => m_Data.ContainsKey(key);

    public TValue GetData(TKey key)
    {
        if (!m_Data.TryGetValue(key, out var value)) m_Data[key] = value = Resources.Load<TValue>(m_Prefix + key);
        return value;
    }
}

/// <summary>Queues keys of cache dictionaries and loads them on StartLoad.</summary>
public abstract class AssetCacheLoaderBase : MonoBehaviourEx
{
    private readonly List<Action> m_Tasks = new();

    protected bool TryAddTask<TKey, TValue>(AssetCacheDictionary<TKey, TValue> dictionary, TKey key) where TValue : UnityEngine.Object
    {
        if (dictionary.IsLoaded(key)) return false;
        m_Tasks.Add(() => dictionary.GetData(key));
        return true;
    }

    /// <summary>Loads every queued key; the progress ends with 1.</summary>
    protected IObservable<float> StartLoad()
    {
        var tasks = m_Tasks.ToArray();
        m_Tasks.Clear();
        var progress = new List<float>();
        for (var i = 0; i < tasks.Length; i++)
        {
            tasks[i]();
            progress.Add((i + 1f) / tasks.Length);
        }
        if (progress.Count == 0) progress.Add(1f);
        return System.Reactive.Linq.Observable.ToObservable(progress);
    }
}
