using Fensalix.Coffee.Test;
using static Player.DebugConsole;

namespace Player.Scenes;

/// <summary>The customer's coffee motions: the coffee stage of CoffeeMotionTest with a canister animator, and a console of buttons.</summary>
internal sealed class CustomerMotionTestScene : ISceneBuilder
{
    public string Name => "CustomerMotionTest";

    public void Build()
    {
        var starter = Wiring.Add<CustomerMotionTest>(Wiring.Create(Name), CoffeeMotionTestScene.Stage(out _,
            "TalkIdle", "Grip", "SwingArm", "KettleStart", "DripShake", "MillRotation", "CupFill", "MillStart"));
        Wiring.Set(starter, ("m_CanisterAnimator", Animator(Wiring.Create("Canister"), "MillStart")));
        Buttons(Wiring.Create("Console").transform, starter, "TalkIdle", "Grip", "SwingArm", "KettleStart", "DripShake", "RotateMill", "Pour", "MillStart");
    }
}
