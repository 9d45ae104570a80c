namespace Fensalix.Talk.Model
{
    /// <summary>会話のログ</summary>
    public interface IMessageLog
    {
    }
}
