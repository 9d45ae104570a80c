namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>プレイヤー1人の得点</summary>
    internal sealed class PlayerScore : IPlayerScore
    {
        public float Score { get; }

        public PlayerScore(float score)
        {
            Score = score;
        }

        /// <summary>A higher score wins; a draw is no win.</summary>
        public bool IsWin(IPlayerScore other) => Score > other.Score;
    }
}
