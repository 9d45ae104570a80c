namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>カード。The master holds only the type, so the card is its own master.</summary>
    internal sealed class CardModel : ICardModel, ICardModelMaster
    {
        public int Index { get; }
        public int Type { get; }
        public ICardModelMaster Master => this;

        public CardModel(int index, int type)
        {
            Index = index;
            Type = type;
        }
    }
}
