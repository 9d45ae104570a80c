/*
 * A talk command that refers to a choice by its string id.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>選択肢コマンド</summary>
    public interface IChoiceCommand : ITalkCommand
    {
        string ChoiceId { get; }
    }
}
