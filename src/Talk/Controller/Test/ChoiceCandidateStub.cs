using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// 選択肢の候補です。
    /// </summary>
    public class ChoiceCandidateStub : IChoiceCandidate
    {
        /// <summary>
        /// 表示する文字列です。
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// 真偽値フラグのインデックスです。
        /// </summary>
        public int FlagIndex { get; set; }
    }
}
