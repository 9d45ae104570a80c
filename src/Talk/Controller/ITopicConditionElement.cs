/*
 * One term of a topic's condition: its ConditionType and integer arguments.
 */
using System.Collections.Generic;

namespace Fensalix.Talk.Controller
{
    /// <summary>条件式の要素</summary>
    public interface ITopicConditionElement
    {
        ConditionType Type { get; }
        IReadOnlyList<int> ArgList { get; }
    }
}
