/*
 * A character's standing spot as one Vector3 point.
 */
using UnityEngine;

namespace Fensalix.Character
{
    /// <summary>キャラクターの立ち位置</summary>
    public interface ICharacterPosition
    {
        Vector3 Position { get; }
    }
}
