/*
 * Holds three typed asset dictionaries, each constructed with a path prefix. Each is exposed
 * twice: as its concrete type for loading code and as an interface for code that only reads.
 */
using HeavisideCreations.Asset;
using UnityEngine;

namespace Fensalix.Asset
{
	internal class AssetCache : IAssetCache
	{
		public AssetCacheDictionary<string, GameObject> UIPrefabData { get; } = new AssetCacheDictionary<string, GameObject>( "UI/" );
		public IAssetCacheDictionary<string, GameObject> UIPrefab => UIPrefabData;

		public AssetCacheDictionary<string, AudioClip> VoiceAudioClipData { get; } = new AssetCacheDictionary<string, AudioClip>( "Sound/Voice/" );
		public IAssetCacheDictionary<string, AudioClip> VoiceAudioClip => VoiceAudioClipData;

		/// <summary>
		/// Keys here are ints, and the prefix is given without a trailing slash.
		/// </summary>
		public AssetCacheDictionary<int, GameObject> AnimalsLeaderSkillPrefabData { get; } = new AssetCacheDictionary<int, GameObject>( "BoardGame/Animals/LeaderSkill/View" );
		public IAssetCacheDictionary<int, GameObject> AnimalsLeaderSkillPrefab => AnimalsLeaderSkillPrefabData;

	}
}
