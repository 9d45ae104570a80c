using Fensalix.Recollection.Test;

namespace Player.Scenes;

/// <summary>The recollection select menu over every recollection, with a progress kept in memory.</summary>
internal sealed class RecollectionSelectTestScene : ISceneBuilder
{
    public string Name => "RecollectionSelectTest";

    public void Build() => Wiring.Add<RecollectionSelectTest>(Wiring.Create(Name), ("m_ViewObject", Wiring.Prefab("Menu/SmartPhone/RecollectionSelect")));
}
