namespace Fensalix.Talk.Model
{
    /// <summary>一枚絵の終了コマンド</summary>
    public interface IFinishImageCommand : ITalkCommand
    {
    }
}
