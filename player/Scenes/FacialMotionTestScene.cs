namespace Player.Scenes;

/// <summary>The FacialMotionTest debug scene: its starter loads the cafe.</summary>
internal sealed class FacialMotionTestScene : StarterScene<Fensalix.Talk.Controller.Test.FacialMotionTest> { }
