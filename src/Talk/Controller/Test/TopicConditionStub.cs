/*
 * Test implementation of a topic condition master. Only the topic id is fixed at construction.
 * OpponentIndex and RecollectionId stay at 0, interruption is always allowed, and priority
 * defaults to 100.
 */
namespace Fensalix.Talk.Controller.Test
{
    public class TopicConditionStub : ITopicConditionMaster
    {
        public TopicConditionStub(string topicId)
        {
            TopicId = topicId;
        }

        public string TopicId { get; }
        public int SituationIndex { get; set; }
        public int OpponentIndex { get; }
        public bool IsInterruptable => true;
        public bool IsRepeat { get; set; }
        public int RecollectionId { get; }
        public int Priority { get; set; } = 100;
        public System.Collections.Generic.IReadOnlyList<ITopicConditionElement> ElementList { get; set; }
    }
}
