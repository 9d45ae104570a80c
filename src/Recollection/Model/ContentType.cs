/*
 * Kind of scene a recollection plays, from conversation and coffee brewing to the board game.
 */
namespace Fensalix.Recollection.Model
{
    /// <summary>回想の内容</summary>
    public enum ContentType
    {
        Talk,
        Coffee,
        BoardGame,
        /// <summary>解放と同時にクリアになる一枚絵</summary>
        Screen,
        /// <summary>エンディング (スタッフロール)</summary>
        ROA,
    }
}
