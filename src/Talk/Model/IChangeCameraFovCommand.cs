/*
 * A talk command carrying a target field-of-view value and a transition duration.
 */
namespace Fensalix.Talk.Model
{
    /// <summary>カメラの画角変更コマンド</summary>
    public interface IChangeCameraFovCommand : ITalkCommand
    {
        float TargetFov { get; }
        float TransitionDuration { get; }
    }
}
