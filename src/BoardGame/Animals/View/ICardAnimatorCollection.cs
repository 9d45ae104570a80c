namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>キャラクターのカード操作モーション</summary>
    internal interface ICardAnimatorCollection
    {
    }
}
