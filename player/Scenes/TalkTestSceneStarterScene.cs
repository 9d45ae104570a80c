namespace Player.Scenes;

/// <summary>The TalkTestSceneStarter debug scene: its starter loads the cafe.</summary>
internal sealed class TalkTestSceneStarterScene : StarterScene<Fensalix.Talk.Controller.Test.TalkTestSceneStarter> { }
