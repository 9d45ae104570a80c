using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// フェードアウトコマンドです。
    /// </summary>
    public class FadeOutCommandStub : TalkCommandStubBase, IFadeOutCommand
    {
        /// <summary>
        /// フェードにかける時間（秒）
        /// </summary>
        public float DurationSeconds { get; set; } = 0.2f;
    }
}
