namespace Player.Scenes;

/// <summary>The AnimalsUiTest debug scene: its starter loads the cafe.</summary>
internal sealed class AnimalsUiTestScene : StarterScene<Fensalix.BoardGame.Animals.Test.AnimalsUiTest> { }
