using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// 指定位置に移動するコマンドです。
    /// </summary>
    public class MoveCommandStub : TalkCommandStubBase, IMoveCommand
    {
        /// <summary>
        /// トークの位置情報の識別子です。
        /// </summary>
        public string PositionId { get; set; }
    }
}
