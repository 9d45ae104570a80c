using System;
using System.Collections.Generic;
using Fensalix.Character;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller
{
    /// <summary>会話ステートの生成</summary>
    public static class TalkControllerFactory
    {
        /// <summary>Null flags mean no flags yet.</summary>
        public static IConversationControllerState CreateConversationController(IControllableCharacterCollection characterCollection,
            IConversationContext context, Action openSmartPhone, IMessageLog messageLog,
            IReadOnlyDictionary<int, int> generalFlags = null, IReadOnlyDictionary<int, int> topicFlags = null)
        {
            throw new NotImplementedException();
        }

        public static IConversationContext CreateComesFromTitleConversationContext()
        {
            throw new NotImplementedException();
        }

        public static IConversationContext CreatePresentConversationContext(int previousRecollectionId, int personIndex,
            bool isPreviousCleared, bool isPreviousRepeated, int unlockedPercentage)
        {
            throw new NotImplementedException();
        }

        public static IConversationContext CreateRecollectionOpeningConversationContext(int recollectionId)
        {
            throw new NotImplementedException();
        }
    }
}
