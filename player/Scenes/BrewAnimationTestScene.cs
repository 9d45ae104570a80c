using Fensalix.Coffee.Test;
using Fensalix.Debug.Coffee;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes;

/// <summary>The dripper's brewing states: the dripper prop, its coffee powder (coloured by TestColorChanger), the state text and a console.</summary>
internal sealed class BrewAnimationTestScene : ISceneBuilder
{
    public string Name => "BrewAnimationTest";

    public void Build()
    {
        var dripper = Wiring.Prefab("Prop/Coffee/Dripper");
        var powder = Wiring.Create("CoffeePowder", dripper.transform);
        Wiring.Add<TestColorChanger>(powder, ("m_Color", new Color(0.4f, 0.25f, 0.1f)), ("m_MeshRenderer", Wiring.Add<MeshRenderer>(powder)));
        var starter = Wiring.Add<BrewAnimationTest>(Wiring.Create(Name), ("m_DripperObject", dripper), ("m_CoffeePowderObject", powder),
            ("m_StateText", Wiring.Add<Text>(Wiring.Create("State"))));
        DebugConsole.Buttons(Wiring.Create("Console").transform, starter, "StartTest", "SwitchConvection", "StartTempTest");
    }
}
