using System.Collections.Generic;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// 選択肢のマスターデータです。
    /// </summary>
    public class ChoiceMasterStub : IChoiceMaster
    {
        /// <summary>
        /// 候補のリストです。
        /// </summary>
        public IReadOnlyList<IChoiceCandidate> CandidateList { get; set; }
    }
}
