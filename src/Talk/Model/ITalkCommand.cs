/*
 * Base contract that every command interface here extends: person index, parallel flag and seconds
 * to wait.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>トークコマンド</summary>
    public interface ITalkCommand
    {
        /// <summary>キャラクター識別番号 (-1 = なし)</summary>
        int PersonIndex { get; }
        bool IsParallel { get; }
        float WaitSeconds { get; }
    }
}
