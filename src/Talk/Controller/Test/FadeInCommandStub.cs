using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// フェードインコマンドです。
    /// </summary>
    public class FadeInCommandStub : TalkCommandStubBase, IFadeInCommand
    {
        /// <summary>
        /// フェードにかける時間（秒）
        /// </summary>
        public float DurationSeconds { get; set; } = 0.2f;
    }
}
