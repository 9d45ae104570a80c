/*
 * A talk command carrying a fade-out duration in seconds.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>フェードアウトコマンド</summary>
    public interface IFadeOutCommand : ITalkCommand
    {
        float DurationSeconds { get; }
    }
}
