/*
 * A talk command that names an image by its address string.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>一枚絵の表示コマンド</summary>
    public interface IShowImageCommand : ITalkCommand
    {
        string ImageAddress { get; }
    }
}
