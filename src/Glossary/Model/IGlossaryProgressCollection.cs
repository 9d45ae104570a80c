using System.Collections.Generic;

namespace Fensalix.Glossary.Model
{
    /// <summary>用語の解放情報</summary>
    public interface IGlossaryProgressCollection
    {
        /// <summary>Key = 用語ID, Value = GlossaryProgressType</summary>
        IReadOnlyDictionary<int, int> ProgressDictionary { get; }
    }
}
