/*
 * One player's card motions: put a card into the hand, swap a hand card with a field card, and
 * move hand cards into stocks.
 */
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics.Locator;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>カードのモーション</summary>
    internal interface ICardAnimator
    {
        UniTask MakeHand(ILocatorBinder card, ILocatorBinder[] hand, int fieldIndex, int fromHandIndex, int toHandIndex,
            CancellationToken cancellationToken);
        /// <summary>
        /// outCard leaves the hand for the field slot fieldIndex while inCard takes hand slot
        /// toHandIndex.
        /// </summary>
        UniTask ChangeCard(ILocatorBinder outCard, ILocatorBinder inCard, ILocatorBinder[] hand, int fromHandIndex,
            int fieldIndex, int toHandIndex, CancellationToken cancellationToken);
        /// <summary>cards: key = stock, value = (slot, card)</summary>
        UniTask HandToStock(ILookup<int, (int, ILocatorBinder)> cards, CancellationToken cancellationToken);
    }
}
