/*
 * Instantiates a UI prefab already held in the asset cache's UIPrefab store under a parent, and
 * returns a component of the new object; menus go through the same path, typed as IMenuPresenter.
 */
using HeavisideCreations.UI.Menu;
using UnityEngine;

namespace Fensalix.Asset
{
    /// <summary>読み込み済みのUIプレハブの生成</summary>
    public static class AssetCacheExtensions
    {
        /// <summary>Instantiates the cached UI prefab under parent and returns its T component.</summary>
        public static T Instantiate<T>(this IAssetCache assetCache, string address, Transform parent = null)
        {
            return Object.Instantiate(assetCache.UIPrefab.GetData(address), parent).GetComponent<T>();
        }

        public static IMenuPresenter InstantiateMenu(this IAssetCache assetCache, string name, Transform parent)
        {
            // The menu name serves as the cache address.
            return assetCache.Instantiate<IMenuPresenter>(name, parent);
        }
    }
}
