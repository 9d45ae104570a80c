/*
 * Creates card view objects as children of this object and keeps them in a list so Clear can
 * destroy them all.
 */
using System.Collections.Generic;
using HeavisideCreations;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>カードの表示の管理 (Prop/BoardGame/CardCollection): each card is a child object.</summary>
    internal sealed class CardCollection : MonoBehaviourEx, ICardCollection
    {
        private readonly List<GameObject> m_Cards = new List<GameObject>();

        public void Clear()
        {
            // Unity's Destroy runs at frame end, but the list is emptied right away, so cards
            // created afterwards form a new set.
            m_Cards.ForEach(card => Destroy(card));
            m_Cards.Clear();
        }

        public ICard CreateCard(int index, int type)
        {
            // Named from index and type, e.g. index 3 and type 5 give "Card3_5".
            var card = new GameObject($"Card{index}_{type}");
            card.transform.SetParent(transform, false);
            m_Cards.Add(card);
            return card.AddComponent<Card>();
        }
    }
}
