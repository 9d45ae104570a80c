/*
 * Builds the game scene and hands every piece to MainController. Prefab views, a fast-forward
 * indicator with its key help line, two menu parents and a black fader sit under a Canvas. The
 * character collection and a SimplePauser stay at the root. MainController's default arguments use
 * mode Select.
 */
using Fensalix;
using HeavisideCreations.Tween;
using HeavisideCreations.UI.KeyHelp;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes;

/// <summary>The game scene: MainController with the day views; started directly it opens the recollection select phone.</summary>
internal sealed class MainScene : ISceneBuilder
{
    public string Name => "Main";

    public void Build()
    {
        // Only the character collection is placed outside the canvas; the other prefabs below are
        // its children.
        var characters = Wiring.Prefab("Character/CharacterCollection");
        var canvas = Wiring.Create("Canvas");
        var talkView = Wiring.Prefab("UI/Talk/TalkView", canvas.transform);
        var situationView = Wiring.Prefab("BoardGame/SituationView", canvas.transform);
        var cardAnimators = Wiring.Prefab("BoardGame/CardAnimatorCollection", canvas.transform);
        var instruction = Wiring.Prefab("UI/InstructionView", canvas.transform);
        var keyHelp = Wiring.Prefab("UI/SmartPhoneKeyHelp", canvas.transform);

        var fastForward = Wiring.Create("FastForward", canvas.transform);
        var fastView = Wiring.Create("View", fastForward.transform);
        Wiring.Add<Text>(fastView, ("m_Text", ">> x5"));
        var fastHelp = Wiring.Create("Instruction", fastForward.transform);
        // The help line shows one key, type 10, with its message id; its KeyHelpListView writes
        // into a Text on the same object.
        Wiring.Add<Fensalix.UI.Instruction.KeyHelpLine>(fastHelp, ("m_KeyTypes", new[] { 10 }), ("m_MessageId", "MID_OPTION_INPUT_R1"),
            ("m_KeyHelpListView", Wiring.Add<KeyHelpListView>(fastHelp, ("m_Text", Wiring.Add<Text>(fastHelp)))));
        // The controller gets the label object and the help object as separate fields.
        Wiring.Add<FastForwardController>(fastForward, ("m_ViewObject", fastView), ("m_InstructionObject", fastHelp));

        // No field below refers to the pauser; it is only placed in the scene.
        Wiring.Add<SimplePauser>(Wiring.Create("SimplePauser"));

        var menuParent = Wiring.Create("MenuParent", canvas.transform);
        var boardGameMenuParent = Wiring.Create("BoardGameMenuParent", canvas.transform);
        var fader = Wiring.Create("GlobalFader", canvas.transform);
        // The black image's AlphaTweener, added below on the same object, becomes
        // m_GlobalFaderTweener.
        Wiring.Add<Image>(fader, ("m_Color", Color.black));

        // The coffee taste debug view is created inactive and without a parent before being handed
        // over.
        Wiring.Add<MainController>(Wiring.Create("MainController"),
            ("m_DefaultArgs", new MainArgs { Mode = MainArgs.ModeType.Select }),
            ("m_CoffeeTasteDebugViewObject", Wiring.Add<Fensalix.Coffee.View.Debug.CoffeeTasteDebugView>(Wiring.Create("CoffeeTasteDebugView", null, false))),
            ("m_CharacterCollectionObject", characters),
            ("m_TalkViewObject", talkView),
            ("m_BoardGameMenuParent", boardGameMenuParent),
            ("m_AnimalsSituationViewObject", situationView),
            ("m_CardAnimatorCollectionObject", cardAnimators),
            ("m_GlobalFaderTweener", Wiring.Add<AlphaTweener>(fader)),
            ("m_InstructionViewObject", instruction),
            ("m_SmartPhoneKeyHelpViewObject", keyHelp),
            ("m_FastForwardControllerObject", fastForward),
            ("m_MenuParent", menuParent));
    }
}
