/*
 * A topic's talk commands, exposed as a read-only indexed list.
 */
using System.Collections.Generic;

namespace Fensalix.Talk.Model
{
    /// <summary>トピックマスタ</summary>
    public interface ITopicMaster
    {
        IReadOnlyList<ITalkCommand> CommandList { get; }
    }
}
