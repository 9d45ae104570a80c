using Fensalix.Character;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>盤面の表示</summary>
    internal interface ISituationView
    {
        ISituationCardView SituationCardView { get; }
        void InitializeView(ClerkPosition clerkPosition, ICardAnimatorCollection cardAnimatorCollection, IScoreView scoreView);
    }
}
