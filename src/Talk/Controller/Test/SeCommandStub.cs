using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// 効果音を再生するコマンドです。
    /// </summary>
    public class SeCommandStub : TalkCommandStubBase, ISeCommand
    {
        /// <summary>
        /// 効果音の識別子です。
        /// </summary>
        public string SeId { get; set; }
        /// <summary>
        /// 音量です。
        /// </summary>
        public float Volume { get; set; } = 1.0f;
    }
}
