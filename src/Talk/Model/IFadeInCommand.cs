/*
 * A talk command carrying a fade-in duration in seconds.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>フェードインコマンド</summary>
    public interface IFadeInCommand : ITalkCommand
    {
        float DurationSeconds { get; }
    }
}
