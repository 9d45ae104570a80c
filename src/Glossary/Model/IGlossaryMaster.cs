/*
 * Glossary master entry, exposing only its identifying id.
 */
namespace Fensalix.Glossary.Model
{
    /// <summary>用語マスタ</summary>
    public interface IGlossaryMaster
    {
        int Id { get; }
    }
}
