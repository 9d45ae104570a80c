using System.Collections.Generic;

namespace Fensalix.Talk.Model
{
    /// <summary>会話のログ</summary>
    public interface IMessageLog
    {
        /// <summary>表示した順の (話者名, 本文)。Name is empty for narration.</summary>
        IReadOnlyList<(string Name, string Text)> Entries { get; }
        void Add(string name, string text);
    }
}
