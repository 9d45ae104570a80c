namespace Player.Scenes;

/// <summary>The CoffeeUiTest debug scene: its starter loads the cafe.</summary>
internal sealed class CoffeeUiTestScene : StarterScene<Fensalix.Coffee.Test.CoffeeUiTest> { }
