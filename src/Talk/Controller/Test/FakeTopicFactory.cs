/*
 * Supplies a hard-coded topic for trying the talk flow. The id ChoiceTest yields three commands: a
 * message, a choice command and a closing message. Any other id returns false with a null topic.
 */
using Fensalix.Talk.Model;
using Fensalix.Talk.View;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// トークの動作テスト用のFakeTopicMasterです。
    /// </summary>
    internal static class FakeTopicFactory
    {
        public static bool TryGetFakeTopic(string id, out ITopicMaster topicMaster)
        {
            // The comparison is exact and case-sensitive.
            if (id == "ChoiceTest")
            {
                topicMaster = new TopicMasterStub
                {
                    CommandList = new ITalkCommand[]
                    {
                        new MessageCommandStub
                        {
                            MessageId = "選択肢テスト"
                        },
                        new ChoiceCommandStub
                        {
                            ChoiceId = "10103030"
                        },
                        new MessageCommandStub
                        {
                            MessageId = "選択肢おわり"
                        },
                    }
                };
                return true;
            }
            // An out parameter must be set on every path, so a miss gives null.
            topicMaster = null;
            return false;
        }
    }
}
