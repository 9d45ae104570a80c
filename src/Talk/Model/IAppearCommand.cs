/*
 * A talk command that adds one chair index to the shared command members.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>登場コマンド</summary>
    public interface IAppearCommand : ITalkCommand
    {
        int ChairIndex { get; }
    }
}
