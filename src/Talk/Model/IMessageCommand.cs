/*
 * A talk command that refers to a message and a voice by string ids.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>メッセージコマンド</summary>
    public interface IMessageCommand : ITalkCommand
    {
        string MessageId { get; }
        string VoiceId { get; }
    }
}
