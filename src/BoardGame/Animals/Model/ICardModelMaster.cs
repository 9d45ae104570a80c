/*
 * Card master data holding only the type number that picks the card's name.
 */
namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>カードのマスタ</summary>
    internal interface ICardModelMaster
    {
        int Type { get; }
    }
}
