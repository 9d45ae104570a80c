/*
 * Glossary master row: an identifiable, indexable record that returns its master entry.
 */
using HeavisideCreations.MasterData;

namespace Fensalix.Glossary.Model
{
    public interface IGlossaryMasterDataRecord : IIdentifiable, IIndexable
    {
        IGlossaryMaster GetMaster();
    }
}
