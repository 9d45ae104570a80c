namespace Fensalix.Talk.Controller
{
    /// <summary>会話の場面 (どのトピックを選ぶか)</summary>
    public interface IConversationContext
    {
    }
}
