/*
 * Card seen by index, with its type reached through its master.
 */
namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>カード</summary>
    internal interface ICardModel
    {
        int Index { get; }
        ICardModelMaster Master { get; }
    }
}
