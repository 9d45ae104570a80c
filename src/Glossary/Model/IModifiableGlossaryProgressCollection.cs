/*
 * Adds a setter over the read-only progress map, keyed by glossary id.
 */
namespace Fensalix.Glossary.Model
{
    /// <summary>用語の解放情報の書き込み用インターフェース。</summary>
    public interface IModifiableGlossaryProgressCollection : IGlossaryProgressCollection
    {
        void SetProgress(int glossaryIdInt, GlossaryProgressType progressType);
    }
}
