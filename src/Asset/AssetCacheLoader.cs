/*
 * At Awake, registers its cache and itself in the service locator, then queues UI prefab paths
 * into that cache and forwards load start to the base loader.
 */
using HeavisideCreations;
using HeavisideCreations.Asset;
using System;
using UniRx;
using UnityEngine;

namespace Fensalix.Asset
{
	internal class AssetCacheLoader : AssetCacheLoaderBase, IAssetCacheLoader
	{
		AssetCache m_AssetCache = new AssetCache();

		private void Awake()
		{
			// AddTo ties each registration to this component's lifetime.
			ServiceLocator.Register<IAssetCache>( m_AssetCache ).AddTo( this );
			ServiceLocator.Register<IAssetCacheLoader>( this ).AddTo( this );
		}

		public bool TryAddTaskUIPrefab( string path )
		{
			return TryAddTask<string, GameObject>( m_AssetCache.UIPrefabData, path );
		}

		IObservable<float> IAssetCacheLoader.StartLoad()
		{
			return StartLoad();
		}
	}
}
