/*
 * Prop lookup plus pause support, with registration of loaded prop assets by name and an
 * asynchronous setup pass over a root transform.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Asset;
using HeavisideCreations.Time;
using UnityEngine;

namespace Fensalix.Prop
{
    /// <summary>小道具の管理</summary>
    public interface IControllablePropCollection : IPropCollection, IPausable
    {
        void RegisterProp(string name, IDisposableAsset<GameObject> asset);
        /// <summary>Disposes the prop's asset and unregisters the name.</summary>
        void DisposeProp(string name);
        UniTask InitializePropsAsync(Transform root, CancellationToken cancellationToken);
    }
}
