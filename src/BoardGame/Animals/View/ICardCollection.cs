/*
 * Creates card views from an index and a type, and destroys them all.
 */
namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>カードの表示の管理 (Prop/BoardGame/CardCollection)</summary>
    internal interface ICardCollection
    {
        void Clear();
        ICard CreateCard(int index, int type);
    }
}
