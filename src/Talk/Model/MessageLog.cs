/*
 * Keeps name and text pairs in a list in the order they were added. Entries returns that same list
 * as read-only, so later Add calls show through any reference already taken.
 */
using System.Collections.Generic;

namespace Fensalix.Talk.Model
{
    /// <summary>会話のログ</summary>
    internal sealed class MessageLog : IMessageLog
    {
        private readonly List<(string Name, string Text)> m_Entries = new List<(string Name, string Text)>();

        public IReadOnlyList<(string Name, string Text)> Entries => m_Entries;

        public void Add(string name, string text) => m_Entries.Add((name, text));
    }
}
