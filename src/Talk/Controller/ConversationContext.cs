/*
 * A settable IConversationContext filled in by TalkControllerFactory's context methods, each of
 * which sets only the properties its situation uses.
 */
namespace Fensalix.Talk.Controller
{
    /// <summary>会話の場面。Present-day values stay at their defaults for other situations.</summary>
    internal sealed class ConversationContext : IConversationContext
    {
        public TalkSituation Situation { get; set; }
        public int OpponentIndex { get; set; }
        public int RecollectionId { get; set; }
        public int PreviousRecollectionId { get; set; }
        public bool IsPreviousRecollectionCleared { get; set; }
        public bool IsPreviousRecollectionRepeated { get; set; }
        public int UnlockedPercentage { get; set; }
    }
}
