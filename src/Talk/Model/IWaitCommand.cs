/*
 * A talk command with its own wait length, separate from the inherited WaitSeconds.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>待機コマンド</summary>
    public interface IWaitCommand : ITalkCommand
    {
        float CommandWaitSeconds { get; }
    }
}
