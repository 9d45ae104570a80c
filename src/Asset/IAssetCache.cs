/*
 * Gives access to loaded assets: UI prefabs and voice clips keyed by string, leader-skill prefabs
 * keyed by int.
 */
using HeavisideCreations.Asset;
using UnityEngine;

namespace Fensalix.Asset
{
    /// <summary>読み込み済みのアセット</summary>
    public interface IAssetCache
    {
        IAssetCacheDictionary<string, GameObject> UIPrefab { get; }
        IAssetCacheDictionary<string, AudioClip> VoiceAudioClip { get; }
        IAssetCacheDictionary<int, GameObject> AnimalsLeaderSkillPrefab { get; }
    }
}
