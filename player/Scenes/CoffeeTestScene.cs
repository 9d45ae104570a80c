namespace Player.Scenes;

/// <summary>The CoffeeTest debug scene: its starter loads the cafe.</summary>
internal sealed class CoffeeTestScene : StarterScene<Fensalix.Coffee.Test.CoffeeTest> { }
