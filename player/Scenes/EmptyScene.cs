namespace Player.Scenes;

/// <summary>The empty scene: a run started here goes to the title.</summary>
internal sealed class EmptyScene : ISceneBuilder
{
    public string Name => "Empty";

    public void Build() => Wiring.Add<Fensalix.EmptyManager>(Wiring.Create("EmptyManager"));
}
