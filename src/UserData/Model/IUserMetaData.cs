using System;

namespace Fensalix.UserData.Model
{
    /// <summary>セーブスロットの概要。</summary>
    public interface IUserMetaData
    {
        int SaveSlotIndex { get; }
        int PreviousRecollectionId { get; }
        int ClearedRecollectionCount { get; }
        TimeSpan PlayTime { get; }
        /// <summary>A slot that was never saved keeps the default value.</summary>
        DateTime TimeStamp { get; }
    }
}
