using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>
    /// 盤面: the deck, the four field cards and the hands of player 0 (the clerk) and player 1 (the customer).
    /// A move is (FieldIndex, HandIndex): a hand with room takes the field card, a full hand changes its card at
    /// HandIndex for it, and a field index below 0 keeps the hand. At the end each hand goes to stock by type;
    /// a score is the sum over types of count squared times the leader skill's multiplier for the type.
    /// </summary>
    internal sealed class AnimalsSituation : ISituationScore
    {
        public const int c_TypeCount = 4;
        public const int c_FieldCount = 4;
        public const int c_HandCount = 4;
        private const int c_TurnCount = 4;

        private readonly List<ICardModel> m_Deck;
        private readonly ICardModel[] m_Field = new ICardModel[c_FieldCount];
        private readonly List<ICardModel>[] m_Hands = { new List<ICardModel>(), new List<ICardModel>() };

        /// <summary>The cards not dealt yet, top first.</summary>
        public IReadOnlyList<ICardModel> Deck => m_Deck;
        /// <summary>Null where no card lies.</summary>
        public IReadOnlyList<ICardModel> Field => m_Field;
        /// <summary>The player's (player 0's) leader skill; null without one.</summary>
        public ILeaderSkillMaster LeaderSkill { get; set; }

        public IReadOnlyList<IPlayerScore> PlayerScoreList => new[] { new PlayerScore(GetScore(0)), new PlayerScore(GetScore(1)) };

        /// <summary>16 cards, four of each type, shuffled with UnityEngine.Random.</summary>
        public AnimalsSituation() : this(Shuffle(Enumerable.Range(0, c_TypeCount * 4).Select(i => i % c_TypeCount).ToList()))
        {
        }

        /// <summary>The deck in the order of the card types given (top first); card indexes follow that order.</summary>
        public AnimalsSituation(IEnumerable<int> deckTypes)
        {
            m_Deck = deckTypes.Select((type, index) => (ICardModel)new CardModel(index, type)).ToList();
        }

        private static List<int> Shuffle(List<int> types)
        {
            for (var i = types.Count - 1; i > 0; i--)
            {
                var j = Random.Range(0, i + 1);
                (types[i], types[j]) = (types[j], types[i]);
            }
            return types;
        }

        public IReadOnlyList<ICardModel> GetHand(int player) => m_Hands[player];

        public bool CanTake(int player) => m_Hands[player].Count < c_HandCount;

        /// <summary>The player with the extra-turn leader skill plays one more turn.</summary>
        public int GetTurnCount(int player) => player == 0 && LeaderSkill is IExtraTurnLeaderSkill ? c_TurnCount + 1 : c_TurnCount;

        /// <summary>Deals from the deck to the empty field slots; returns the slots dealt to.</summary>
        public IReadOnlyList<int> Refill()
        {
            var dealt = new List<int>();
            for (var i = 0; i < c_FieldCount && m_Deck.Count > 0; i++)
            {
                if (m_Field[i] != null) { continue; }
                m_Field[i] = m_Deck[0];
                m_Deck.RemoveAt(0);
                dealt.Add(i);
            }
            return dealt;
        }

        public void Play(int player, (int FieldIndex, int HandIndex) move)
        {
            if (move.FieldIndex < 0) { return; }
            var hand = m_Hands[player];
            if (CanTake(player))
            {
                hand.Add(m_Field[move.FieldIndex]);
                m_Field[move.FieldIndex] = null;
            }
            else
            {
                (hand[move.HandIndex], m_Field[move.FieldIndex]) = (m_Field[move.FieldIndex], hand[move.HandIndex]);
            }
        }

        /// <summary>
        /// The customer's move by its character type: 2 takes the field card of the type it holds most (the first
        /// such card) and changes only for the change that raises its score most; any other type takes or changes
        /// the first card it can.
        /// </summary>
        public (int FieldIndex, int HandIndex) ChooseMove(int player, int characterType)
        {
            var hand = m_Hands[player];
            var fields = Enumerable.Range(0, c_FieldCount).Where(i => m_Field[i] != null).ToList();
            if (characterType != 2) { return (fields[0], CanTake(player) ? -1 : 0); }
            if (CanTake(player))
            {
                return (fields.OrderByDescending(i => hand.Count(card => card.Master.Type == m_Field[i].Master.Type)).First(), -1);
            }
            var best = (FieldIndex: -1, HandIndex: -1);
            var bestScore = GetScore(player);
            foreach (var fieldIndex in fields)
            {
                for (var handIndex = 0; handIndex < hand.Count; handIndex++)
                {
                    Play(player, (fieldIndex, handIndex));
                    var score = GetScore(player);
                    Play(player, (fieldIndex, handIndex));
                    if (score > bestScore) { (best, bestScore) = ((fieldIndex, handIndex), score); }
                }
            }
            return best;
        }

        /// <summary>The hand by type: the stocks it goes to at the end.</summary>
        public ILookup<int, ICardModel> GetStock(int player) => m_Hands[player].ToLookup(card => card.Master.Type);

        private float GetScore(int player)
        {
            var modifier = player == 0 ? LeaderSkill as IScoreModifierLeaderSkill : null;
            return GetStock(player).Sum(stock => stock.Count() * stock.Count() * (modifier?.GetCardScoreMultiplier(stock.Key) ?? 1f));
        }
    }
}
