/*
 * Queues UI prefab paths for preloading; StartLoad begins loading and returns an observable of
 * floats.
 */
using System;

namespace Fensalix.Asset
{
    /// <summary>アセットの先読み</summary>
    public interface IAssetCacheLoader
    {
        bool TryAddTaskUIPrefab(string path);
        IObservable<float> StartLoad();
    }
}
