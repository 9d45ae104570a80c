using System;
using UnityEngine;

namespace Fensalix.Character
{
    /// <summary>立ち位置の生成</summary>
    public static class CharacterPositionFactory
    {
        private const string c_ChairPrefix = "Chair";

        public static ICharacterPosition CreateClerkPosition(ClerkPosition clerkPosition = ClerkPosition.Counter1)
        {
            return new CharacterPosition(new Vector3((int)clerkPosition, 0f, 1f));
        }

        /// <summary>Chairs stand in a row across the counter from the clerk.</summary>
        public static ICharacterPosition CreateChairPosition(int chairIndex)
        {
            return new CharacterPosition(new Vector3(chairIndex - 1f, 0f, -1f));
        }

        /// <summary>A clerk position name ("Counter1") or "Chair" with the chair index ("Chair0").</summary>
        public static ICharacterPosition CreatePosition(string positionId)
        {
            if (Enum.TryParse(positionId, out ClerkPosition clerkPosition))
            {
                return CreateClerkPosition(clerkPosition);
            }
            return CreateChairPosition(int.Parse(positionId.Substring(c_ChairPrefix.Length)));
        }
    }
}
