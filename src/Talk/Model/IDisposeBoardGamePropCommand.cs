namespace Fensalix.Talk.Model
{
    /// <summary>ボードゲームの小道具の破棄コマンド</summary>
    public interface IDisposeBoardGamePropCommand : ITalkCommand
    {
    }
}
