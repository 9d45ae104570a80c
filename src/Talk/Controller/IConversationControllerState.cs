/*
 * A state-machine state that plays a conversation and exposes its talk controller.
 */
using HeavisideCreations.StateMachine;

namespace Fensalix.Talk.Controller
{
    /// <summary>会話を再生するステート</summary>
    public interface IConversationControllerState : IState
    {
        ITalkController TalkController { get; }
    }
}
