// Stand-in for the HeavisideCreations framework's asset loader and preloaders (the framework is not available here).
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Asset;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HeavisideCreations.Core.Asset;

public static class AssetLoaderFactory
{
    public static IAssetLoader CreateAssetLoader() => new ResourcesAssetLoader();
    public static IControllableAssetPreloader CreateAssetPreloader() => new AssetPreloader();
    public static IAssetPreloader CreateEmptyPreloader() => new AssetPreloader();
    public static IAssetPreloader CompositePreloader(IAssetPreloader first, IAssetPreloader second) => new CompositeAssetPreloader(first, second);

    /// <summary>Loads from Resources; the work completes at once.</summary>
    private sealed class ResourcesAssetLoader : IAssetLoader
    {
        public async UniTask<IDisposableAsset<GameObject>> InstantiateAsync(string address, Transform parent, bool instantiateInWorldSpace, CancellationToken cancellationToken)
        {
            var instance = Object.Instantiate(Resources.Load<GameObject>(address), parent);
            return new DisposableAsset<GameObject>(instance, () => Object.Destroy(instance));
        }

        public async UniTask<IDisposableAsset<T>> LoadAssetAsync<T>(string address, CancellationToken cancellationToken) where T : Object =>
            new DisposableAsset<T>(Resources.Load<T>(address), null);
    }

    private sealed class DisposableAsset<T> : IDisposableAsset<T>
    {
        private Action m_Release;

        public DisposableAsset(T asset, Action release)
        {
            Asset = asset;
            m_Release = release;
        }

        public T Asset { get; }

        public void Dispose()
        {
            m_Release?.Invoke();
            m_Release = null;
        }
    }

    /// <summary>Loads its tasks' assets in order and keeps them until disposed; a disposed preloader can preload again.</summary>
    private sealed class AssetPreloader : IControllableAssetPreloader
    {
        private readonly List<IPreloadTask> m_Tasks = new();
        private readonly List<IDisposable> m_Assets = new();

        public int PreloadAssetCount => m_Tasks.Count;

        public void AddPreloadTask(IPreloadTask task) => m_Tasks.Add(task);

        public async UniTask PreloadAssetAsync(IAssetLoader loader, IProgress<int> loadedCount)
        {
            for (var i = 0; i < m_Tasks.Count; i++)
            {
                m_Assets.Add(await m_Tasks[i].LoadAsync(loader));
                loadedCount.Report(i + 1);
            }
        }

        public void Dispose()
        {
            foreach (var asset in m_Assets) asset.Dispose();
            m_Assets.Clear();
        }
    }

    private sealed class CompositeAssetPreloader : IAssetPreloader
    {
        private readonly IAssetPreloader m_First, m_Second;

        public CompositeAssetPreloader(IAssetPreloader first, IAssetPreloader second)
        {
            m_First = first;
            m_Second = second;
        }

        public int PreloadAssetCount => m_First.PreloadAssetCount + m_Second.PreloadAssetCount;

        public async UniTask PreloadAssetAsync(IAssetLoader loader, IProgress<int> loadedCount)
        {
            await m_First.PreloadAssetAsync(loader, loadedCount);
            var offset = m_First.PreloadAssetCount;
            await m_Second.PreloadAssetAsync(loader, Cysharp.Threading.Tasks.Progress.Create<int>(count => loadedCount.Report(offset + count)));
        }
    }
}

public static class PreloadTaskFactory
{
    public static IPreloadTask Create<T>(string address) where T : Object => new PreloadTask<T>(address);

    private sealed class PreloadTask<T> : IPreloadTask where T : Object
    {
        private readonly string m_Address;

        public PreloadTask(string address) { m_Address = address; }

        public async UniTask<IDisposable> LoadAsync(IAssetLoader loader) => await loader.LoadAssetAsync<T>(m_Address, CancellationToken.None);
    }
}
