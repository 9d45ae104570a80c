/*
 * One choice candidate: the text it shows and a flag index.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>選択肢の候補</summary>
    public interface IChoiceCandidate
    {
        string Text { get; }
        int FlagIndex { get; }
    }
}
