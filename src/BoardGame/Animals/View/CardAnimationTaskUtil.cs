using System;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>カードのモーションの補助</summary>
    internal static class CardAnimationTaskUtil
    {
        public static Vector2 GetDealBlendParam(int player, int fieldIndex)
        {
            throw new NotImplementedException();
        }
    }
}
