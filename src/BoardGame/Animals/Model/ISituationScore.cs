using System.Collections.Generic;

namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>対局の結果。[0] is the player, [1] the opponent.</summary>
    public interface ISituationScore
    {
        IReadOnlyList<IPlayerScore> PlayerScoreList { get; }
    }
}
