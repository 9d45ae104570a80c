/*
 * A choice's candidates, exposed as a read-only indexed list.
 */
using System.Collections.Generic;

namespace Fensalix.Talk.Model
{
    /// <summary>選択肢マスタ</summary>
    public interface IChoiceMaster
    {
        IReadOnlyList<IChoiceCandidate> CandidateList { get; }
    }
}
