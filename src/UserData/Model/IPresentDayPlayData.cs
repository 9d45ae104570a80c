namespace Fensalix.UserData.Model
{
    /// <summary>現代パート中のプレイデータ</summary>
    public interface IPresentDayPlayData
    {
        /// <summary>0 while no recollection has been played.</summary>
        int PreviousRecollectionId { get; }
        bool IsPreviousRecollectionCleared { get; }
        bool IsPreviousRecollectionRepeated { get; }
        bool StartsWithPresentDay { get; }
    }
}
