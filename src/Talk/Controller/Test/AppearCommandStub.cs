using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// キャラクターが登場するコマンドです。
    /// </summary>
    public class AppearCommandStub : TalkCommandStubBase, IAppearCommand
    {
        /// <summary>
        /// 座る椅子のインデックスです。
        /// </summary>
        public int ChairIndex { get; set; }
    }
}
