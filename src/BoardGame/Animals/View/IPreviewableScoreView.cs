namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>得点の予告を表示できる得点の表示</summary>
    internal interface IPreviewableScoreView : IScoreView
    {
    }
}
