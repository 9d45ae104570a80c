/*
 * Position value set once in the constructor and never changed afterwards.
 */
using UnityEngine;

namespace Fensalix.Character
{
    /// <summary>ワールド座標で表す立ち位置</summary>
    internal sealed class CharacterPosition : ICharacterPosition
    {
        public Vector3 Position { get; }

        public CharacterPosition(Vector3 position)
        {
            Position = position;
        }
    }
}
