/*
 * Abstract debug scene starter holding a serialized reference to a character collection object.
 */
using UnityEngine;

namespace Fensalix.Debug
{
	internal abstract class DebugTalkableSceneStarter : DebugSceneStarter
	{
		[SerializeField] private GameObject m_CharacterCollectionObject = default;
	}
}
