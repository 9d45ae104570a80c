using HeavisideCreations;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>
    /// キャラクターのカード操作モーション (on Character/CharacterCollection): the card animators of
    /// m_CardAnimatorsPrefab (BoardGame/CardAnimatorCollection, one per player), made under this object when first asked for.
    /// </summary>
    internal sealed class CardAnimatorCollection : MonoBehaviourEx, ICardAnimatorCollection
    {
        [SerializeField] private GameObject m_CardAnimatorsPrefab;

        private CardAnimator[] m_CardAnimators;

        public ICardAnimator GetCardAnimator(int player) => GetAnimator(player);

        public ICardAnimatorOld GetCardAnimator_Old(int player) => GetAnimator(player);

        private CardAnimator GetAnimator(int player)
        {
            m_CardAnimators ??= Instantiate(m_CardAnimatorsPrefab, transform).GetComponentsInChildren<CardAnimator>();
            return m_CardAnimators[player];
        }
    }
}
