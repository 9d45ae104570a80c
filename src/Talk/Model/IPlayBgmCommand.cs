/*
 * A talk command that names a BGM asset by its address string.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>BGM再生コマンド</summary>
    public interface IPlayBgmCommand : ITalkCommand
    {
        string BgmAddress { get; }
    }
}
