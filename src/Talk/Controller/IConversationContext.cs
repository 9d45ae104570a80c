/*
 * Read-only view of the conversation's situation, opponent and previous-recollection results,
 * handed to TalkController with the topic condition masters.
 */
namespace Fensalix.Talk.Controller
{
    /// <summary>会話の場面 (どのトピックを選ぶか)</summary>
    public interface IConversationContext
    {
        TalkSituation Situation { get; }
        int OpponentIndex { get; }
        int RecollectionId { get; }
        int PreviousRecollectionId { get; }
        bool IsPreviousRecollectionCleared { get; }
        bool IsPreviousRecollectionRepeated { get; }
        int UnlockedPercentage { get; }
    }
}
