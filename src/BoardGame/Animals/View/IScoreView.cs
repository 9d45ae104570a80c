namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>得点の表示</summary>
    internal interface IScoreView
    {
    }
}
