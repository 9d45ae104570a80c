using System.Threading;
using Cysharp.Threading.Tasks;
using Fensalix.BoardGame.Animals.Model;
using Fensalix.Character;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>盤面の表示</summary>
    internal interface ISituationView
    {
        ISituationCardView SituationCardView { get; }
        void InitializeView(ClerkPosition clerkPosition, ICardAnimatorCollection cardAnimatorCollection, IScoreView scoreView);
        /// <summary>Shows the field, the player's hand, the customer's card count and the scores.</summary>
        void ShowSituation(AnimalsSituation situation);
        void ShowMessage(string text);
        UniTask WaitDecideAsync(CancellationToken cancellationToken);
        /// <summary>The chosen row; -1 when cancelled (only if cancellable).</summary>
        UniTask<int> ChooseAsync(string[] choices, bool isCancellable, CancellationToken cancellationToken);
        void Hide();
    }
}
