/*
 * Gives callers an IMessageLog while the MessageLog class stays internal.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>会話のログの生成</summary>
    public static class MessageLogFactory
    {
        public static IMessageLog Create()
        {
            return new MessageLog();
        }
    }
}
