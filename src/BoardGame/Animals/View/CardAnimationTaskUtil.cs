using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>カードのモーションの補助</summary>
    internal static class CardAnimationTaskUtil
    {
        /// <summary>x: the field slot dealt to, y: the dealing player.</summary>
        public static Vector2 GetDealBlendParam(int player, int fieldIndex)
        {
            return new Vector2(fieldIndex, player);
        }
    }
}
