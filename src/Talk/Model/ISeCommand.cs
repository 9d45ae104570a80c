/*
 * A talk command that names a sound effect by string id.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>SE再生コマンド</summary>
    public interface ISeCommand : ITalkCommand
    {
        string SeId { get; }
    }
}
