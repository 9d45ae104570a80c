/*
 * One player's score, and whether it beats another player's score.
 */
namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>プレイヤー1人の得点</summary>
    public interface IPlayerScore
    {
        float Score { get; }
        bool IsWin(IPlayerScore other);
    }
}
