/*
 * Localized text record in Japanese and English, identifiable and indexable through the
 * master-data interfaces.
 */
using HeavisideCreations.MasterData;

namespace Fensalix.Message
{
    /// <summary>文言データ</summary>
    public interface IMessageData : IIdentifiable, IIndexable
    {
        string Japanese { get; }
        string English { get; }
        /// <summary>同じ文章の参照先ID (なければ空)</summary>
        string ReplaceId { get; }
    }
}
