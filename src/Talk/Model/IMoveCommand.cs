/*
 * A talk command that names a target position by string id.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>移動コマンド</summary>
    public interface IMoveCommand : ITalkCommand
    {
        string PositionId { get; }
    }
}
