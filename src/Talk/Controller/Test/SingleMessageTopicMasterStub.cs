/*
 * Builds a test topic whose command list holds a single message command with the given id, waiting
 * 0.3 seconds after it. The other command fields keep the stub defaults.
 */
namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// 単純なメッセージ出力だけを行うテスト用のTopicです。
    /// </summary>
    public class SingleMessageTopicMasterStub : TopicMasterStub
    {
        public SingleMessageTopicMasterStub(string messageId)
        {
            CommandList = new[]
                {
                    new MessageCommandStub
                    {
                        WaitSeconds = 0.3f,
                        MessageId = messageId
                    }
                };
        }
    }
}
