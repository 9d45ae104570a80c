namespace Fensalix.Recollection.Model
{
    /// <summary>回想の進行状況。Stored as an int; the order is compared.</summary>
    public enum RecollectionProgressType
    {
        /// <summary>未解放 (the value of an id that is not stored)</summary>
        Locked = 0,
        Opened = 1,
        Played = 2,
        Completed = 3,
    }
}
