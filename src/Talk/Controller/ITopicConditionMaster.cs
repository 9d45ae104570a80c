/*
 * One row of the topic condition master: the topic it enables, for which situation, opponent and
 * recollection, with its priority and condition terms.
 */
using System.Collections.Generic;

namespace Fensalix.Talk.Controller
{
    /// <summary>トーク可能条件マスタ</summary>
    public interface ITopicConditionMaster
    {
        string TopicId { get; }
        int SituationIndex { get; }
        int OpponentIndex { get; }
        bool IsRepeat { get; }
        int RecollectionId { get; }
        int Priority { get; }
        IReadOnlyList<ITopicConditionElement> ElementList { get; }
    }
}
