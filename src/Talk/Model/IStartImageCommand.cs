/*
 * A talk command that carries an image address, as the show-image command does.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>一枚絵の開始コマンド</summary>
    public interface IStartImageCommand : ITalkCommand
    {
        string ImageAddress { get; }
    }
}
