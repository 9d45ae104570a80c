/*
 * Chooses the next conversation topic from a condition table and keeps the general and topic flags
 * for one conversation. PopNextTopic walks the table's indexes through IsPlayable, which matches
 * the context's situation, opponent and recollection, skips topics already popped and set
 * non-repeat topics, and requires every condition element to pass Holds. The chosen index is
 * marked played and its topic flag set to 1, so later TopicFlag checks in Holds see it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Fensalix.Talk.Controller
{
    /// <summary>
    /// トピックの選択とフラグ。A topic's place in the condition table is its topic flag index. A topic plays at
    /// most once per conversation; a non-repeat topic whose flag is set never plays again.
    /// </summary>
    internal sealed class TalkController : ITalkController
    {
        private readonly IConversationContext m_Context;
        private readonly IReadOnlyList<ITopicConditionMaster> m_Conditions;
        private readonly Dictionary<int, int> m_GeneralFlags;
        private readonly Dictionary<int, int> m_TopicFlags;
        /// <summary>
        /// Indexes popped by this controller; unlike topic flags it also blocks repeat topics, so
        /// each topic plays at most once per controller.
        /// </summary>
        private readonly HashSet<int> m_PlayedIndexes = new HashSet<int>();

        /// <summary>Null flags start empty; the given flags are copied, not changed.</summary>
        public TalkController(IConversationContext context, IReadOnlyList<ITopicConditionMaster> conditions,
            IReadOnlyDictionary<int, int> generalFlags, IReadOnlyDictionary<int, int> topicFlags)
        {
            m_Context = context;
            m_Conditions = conditions;
            m_GeneralFlags = generalFlags?.ToDictionary(pair => pair.Key, pair => pair.Value) ?? new Dictionary<int, int>();
            m_TopicFlags = topicFlags?.ToDictionary(pair => pair.Key, pair => pair.Value) ?? new Dictionary<int, int>();
        }

        public IReadOnlyDictionary<int, int> GeneralFlags => m_GeneralFlags;
        public IReadOnlyDictionary<int, int> TopicFlags => m_TopicFlags;

        /// <summary>選ばれた選択肢のフラグを立てる</summary>
        public void SetGeneralFlag(int flagIndex) => m_GeneralFlags[flagIndex] = 1;

        /// <summary>
        /// 次のトピックを選び、再生済みにする。The highest priority wins (the first in the table among equals);
        /// null when none is left.
        /// </summary>
        public ITopicConditionMaster PopNextTopic()
        {
            // OrderByDescending is a stable sort, so equal priorities keep table order;
            // DefaultIfEmpty(-1) yields -1 when nothing is playable. Example: playable indexes 2,
            // 4, 6 with priorities 5, 7, 7 give index 4.
            var index = Enumerable.Range(0, m_Conditions.Count).Where(IsPlayable)
                .OrderByDescending(i => m_Conditions[i].Priority).DefaultIfEmpty(-1).First();
            if (index < 0) { return null; }
            m_PlayedIndexes.Add(index);
            // Later pops see this flag through TopicFlag elements, and a non-repeat topic stays
            // excluded for any controller built from these flags.
            m_TopicFlags[index] = 1;
            return m_Conditions[index];
        }

        private bool IsPlayable(int index)
        {
            var condition = m_Conditions[index];
            // A null ElementList counts as no conditions, so such a topic is playable when the
            // other checks pass.
            return condition.SituationIndex == (int)m_Context.Situation
                && condition.OpponentIndex == m_Context.OpponentIndex
                && condition.RecollectionId == m_Context.RecollectionId
                && !m_PlayedIndexes.Contains(index)
                && (condition.IsRepeat || m_TopicFlags.GetValueOrDefault(index) == 0)
                && (condition.ElementList?.All(Holds) ?? true);
        }

        /// <summary>An unknown type never holds.</summary>
        private bool Holds(ITopicConditionElement element)
        {
            var args = element.ArgList;
            switch (element.Type)
            {
                // A flag never set reads as 0, so an Args[1] of 0 matches it.
                case ConditionType.GeneralFlag: return m_GeneralFlags.GetValueOrDefault(args[0]) == args[1];
                case ConditionType.TopicFlag: return m_TopicFlags.GetValueOrDefault(args[0]) == args[1];
                case ConditionType.PreviousRecollectionId: return m_Context.PreviousRecollectionId == args[0];
                // Any nonzero argument means true, as in the next case.
                case ConditionType.PreviousRecollectionCleared: return m_Context.IsPreviousRecollectionCleared == (args[0] != 0);
                case ConditionType.PreviousRecollectionRepeated: return m_Context.IsPreviousRecollectionRepeated == (args[0] != 0);
                case ConditionType.UnlockedPercentage: return m_Context.UnlockedPercentage >= args[0];
                default: return false;
            }
        }
    }
}
