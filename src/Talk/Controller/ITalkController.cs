/*
 * Read-only access to the conversation's general and topic flags as integer-keyed dictionaries.
 */
using System.Collections.Generic;

namespace Fensalix.Talk.Controller
{
    /// <summary>会話の進行</summary>
    public interface ITalkController
    {
        IReadOnlyDictionary<int, int> GeneralFlags { get; }
        IReadOnlyDictionary<int, int> TopicFlags { get; }
    }
}
