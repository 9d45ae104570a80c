/*
 * Gives each player's card animator through either the new or old interface.
 */
namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>キャラクターのカード操作モーション (player 0 = clerk, 1 = customer)</summary>
    internal interface ICardAnimatorCollection
    {
        ICardAnimator GetCardAnimator(int player);
        ICardAnimatorOld GetCardAnimator_Old(int player);
    }
}
