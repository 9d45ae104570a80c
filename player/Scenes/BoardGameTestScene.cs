namespace Player.Scenes;

/// <summary>The BoardGameTest debug scene: its starter loads the cafe.</summary>
internal sealed class BoardGameTestScene : StarterScene<Fensalix.BoardGame.Debug.BoardGameTest> { }
