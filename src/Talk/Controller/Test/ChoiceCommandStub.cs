using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// 選択肢コマンドです。
    /// </summary>
    public class ChoiceCommandStub : TalkCommandStubBase, IChoiceCommand
    {
        /// <summary>
        /// 選択肢の識別子です。
        /// </summary>
        public string ChoiceId { get; set; }
    }
}
