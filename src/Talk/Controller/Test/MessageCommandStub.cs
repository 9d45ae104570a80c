using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// テキスト表示コマンドです。
    /// </summary>
    public class MessageCommandStub : TalkCommandStubBase, IMessageCommand
    {
        /// <summary>
        /// メッセージIDです。
        /// </summary>
        public string MessageId { get; set; }
        /// <summary>
        /// 読み上げ音声のIDです。
        /// </summary>
        public string VoiceId { get; set; }
    }
}
