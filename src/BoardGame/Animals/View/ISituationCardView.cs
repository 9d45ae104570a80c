/*
 * Card side of the board view: gives each player's card animator through the old or new interface,
 * and plays one player's hand-to-stock motion on that animator.
 */
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics.Locator;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>盤面のカードの表示</summary>
    internal interface ISituationCardView
    {
        ICardAnimatorOld GetCardAnimator_Old(int player);
        ICardAnimator GetCardAnimator(int player);
        /// <summary>cards: key = stock, value = (slot, card)</summary>
        UniTask PlayHandToStockAnimation(int player, ILookup<int, (int, ILocatorBinder)> cards, CancellationToken cancellationToken);
    }
}
