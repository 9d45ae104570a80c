namespace Fensalix.Talk.Model
{
    /// <summary>退場コマンド</summary>
    public interface IDisappearCommand : ITalkCommand
    {
    }
}
