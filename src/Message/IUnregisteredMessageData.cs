/*
 * Master-data text record that carries only a Japanese string.
 */
using HeavisideCreations.MasterData;

namespace Fensalix.Message
{
    /// <summary>未登録文章 (日本語のみ)</summary>
    public interface IUnregisteredMessageData : IIdentifiable, IIndexable
    {
        string Japanese { get; }
    }
}
