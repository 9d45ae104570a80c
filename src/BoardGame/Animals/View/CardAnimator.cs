/*
 * Moves one player's card views by binding each card to a named locator under this object, then
 * firing the matching trigger on the animator. Each motion method binds the affected cards first
 * and then starts the motion. Locators are looked up by child name and created as empty children
 * when absent, so a name resolves to the same locator afterwards. In the hand layout, the cards
 * that stay are packed into consecutive slots, skipping the slot kept for the incoming card.
 */
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Graphics;
using HeavisideCreations.Graphics.Locator;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>
    /// 1人分のカードのモーション: plays the motion's state on m_Animator and binds the cards to its locators
    /// ("Field0".., "Hand0".., "Stock0_0".., made under this object when first used).
    /// </summary>
    internal sealed class CardAnimator : MonoBehaviourEx, ICardAnimator, ICardAnimatorOld
    {
        [SerializeField] private Animator m_Animator;

        public UniTask PlayAnimation(string triggerName, string stateName, CancellationToken cancellationToken)
        {
            // Every motion in this class passes a null state name, so only the trigger name
            // differs.
            return m_Animator.PlayAnimation(triggerName, stateName, cancellationToken);
        }

        /// <summary>A closed card lies face down.</summary>
        public UniTask DeckToField(ILocatorBinder card, Vector2 blendParam, bool isOpen, CancellationToken cancellationToken)
        {
            // The field slot is blendParam.x cut to int, e.g. GetDealBlendParam(1, 2) gives (2,
            // 1), which binds to "Field2". An open card passes a null rotation; a closed one
            // passes a 180° turn about z.
            card?.Bind(GetLocator($"Field{(int)blendParam.x}"), null, isOpen ? null : Quaternion.Euler(0f, 0f, 180f));
            return PlayAnimation("DeckToField", null, cancellationToken);
        }

        public UniTask MakeHand(ILocatorBinder card, ILocatorBinder[] hand, int fieldIndex, int fromHandIndex, int toHandIndex,
            CancellationToken cancellationToken)
        {
            // No card leaves the hand here, so outCard is null and the new card takes toHandIndex.
            BindHand(hand, null, card, toHandIndex);
            return PlayAnimation("MakeHand", null, cancellationToken);
        }

        public UniTask ChangeCard(ILocatorBinder outCard, ILocatorBinder inCard, ILocatorBinder[] hand, int fromHandIndex,
            int fieldIndex, int toHandIndex, CancellationToken cancellationToken)
        {
            // The leaving card goes to the field slot first; passing it as outCard below keeps
            // BindHand from putting it back into a hand slot.
            outCard?.Bind(GetLocator($"Field{fieldIndex}"));
            BindHand(hand, outCard, inCard, toHandIndex);
            return PlayAnimation("ChangeCard", null, cancellationToken);
        }

        public UniTask HandToStock(ILookup<int, (int, ILocatorBinder)> cards, CancellationToken cancellationToken)
        {
            foreach (var stock in cards)
            {
                // Each lookup group is one stock, and each (slot, card) pair binds to
                // "Stock{stock}_{slot}", e.g. key 1 and slot 0 give "Stock1_0".
                foreach (var (slot, card) in stock) { card?.Bind(GetLocator($"Stock{stock.Key}_{slot}")); }
            }
            return PlayAnimation("HandToStock", null, cancellationToken);
        }

        /// <summary>The card in goes to toHandIndex; the other hand cards close up around it in their order.</summary>
        private void BindHand(ILocatorBinder[] hand, ILocatorBinder outCard, ILocatorBinder inCard, int toHandIndex)
        {
            var slot = 0;
            // Cards moving in or out are filtered out, so the rest keep their order; when outCard
            // is null, null hand entries are filtered out too.
            foreach (var card in hand.Where(card => card != outCard && card != inCard))
            {
                // Skips the slot kept for the incoming card, e.g. toHandIndex 1 with three
                // remaining cards binds them to Hand0, Hand2 and Hand3.
                if (slot == toHandIndex) { slot++; }
                // slot++ sits inside the null-conditional call, so a null card takes no slot.
                card?.Bind(GetLocator($"Hand{slot++}"));
            }
            inCard?.Bind(GetLocator($"Hand{toHandIndex}"));
        }

        private Transform GetLocator(string name)
        {
            // Find with a plain name searches direct children only; a missing locator is created
            // at this object's local origin because worldPositionStays is false.
            var locator = transform.Find(name);
            if (locator == null)
            {
                locator = new GameObject(name).transform;
                locator.SetParent(transform, false);
            }
            return locator;
        }
    }
}
