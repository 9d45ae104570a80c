/*
 * Builds the conversation state and the contexts for each situation: arriving from the title, the
 * present day, a recollection's opening, and a scene inside a recollection.
 * CreateConversationController pairs a context with the whole topic condition master table in a
 * new TalkController and wraps that controller in the state that plays it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensalix.Character;
using Fensalix.Recollection.Model;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller
{
    /// <summary>会話ステートの生成</summary>
    public static class TalkControllerFactory
    {
        /// <summary>受付のお客さん</summary>
        private const int c_ReceptionPersonIndex = 9;

        /// <summary>Null flags mean no flags yet.</summary>
        public static IConversationControllerState CreateConversationController(IControllableCharacterCollection characterCollection,
            IConversationContext context, Action openSmartPhone, IMessageLog messageLog,
            IReadOnlyDictionary<int, int> generalFlags = null, IReadOnlyDictionary<int, int> topicFlags = null)
        {
            // The whole topic condition master table is passed to the controller together with the
            // context and any starting flags.
            var talkController = new TalkController(context,
                TopicConditionMasterDataUtil.GetTopicConditionMasterDictionary().ToArray(), generalFlags, topicFlags);
            return new ConversationControllerState(talkController, characterCollection, openSmartPhone, messageLog);
        }

        public static IConversationContext CreateComesFromTitleConversationContext()
        {
            // Arriving from the title talks with the reception customer (person 9) and leaves the
            // recollection values at 0.
            return new ConversationContext { Situation = TalkSituation.Talk, OpponentIndex = c_ReceptionPersonIndex };
        }

        public static IConversationContext CreatePresentConversationContext(int previousRecollectionId, int personIndex,
            bool isPreviousCleared, bool isPreviousRepeated, int unlockedPercentage)
        {
            // RecollectionId stays 0; present-day talk carries the previous recollection's results
            // instead.
            return new ConversationContext
            {
                Situation = TalkSituation.Talk,
                OpponentIndex = personIndex,
                PreviousRecollectionId = previousRecollectionId,
                IsPreviousRecollectionCleared = isPreviousCleared,
                IsPreviousRecollectionRepeated = isPreviousRepeated,
                UnlockedPercentage = unlockedPercentage,
            };
        }

        /// <summary>The recollection's person is the opponent.</summary>
        public static IConversationContext CreateRecollectionOpeningConversationContext(int recollectionId)
        {
            // Throws when the id is not in the recollection master.
            var master = RecollectionMasterDataUtil.GetMasterDictionary()[recollectionId];
            return CreateSituationConversationContext(TalkSituation.Talk, master.PersonIndex, recollectionId);
        }

        /// <summary>回想中の場面 (コーヒー・ボードゲームなど) の会話</summary>
        public static IConversationContext CreateSituationConversationContext(TalkSituation situation, int personIndex, int recollectionId)
        {
            // The previous-recollection values and unlocked percentage stay at their defaults.
            return new ConversationContext { Situation = situation, OpponentIndex = personIndex, RecollectionId = recollectionId };
        }
    }
}
