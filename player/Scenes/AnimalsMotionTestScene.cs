/*
 * Builds the card-motion debug scene. A MasterLocators object with four hand transforms feeds a
 * HumanLocatorController, and that controller, two prefab instances and a Cameras object are wired
 * into the AnimalsMotionTest starter. A console of buttons and input fields is then laid out under
 * Console in creation order. Each index field is written back into the starter, so a method's
 * button follows its own fields.
 */
using System.Linq;
using Fensalix.BoardGame.Animals.Controller.Test;
using HeavisideCreations.Graphics.Locator;
using UnityEngine;
using static Player.DebugConsole;

namespace Player.Scenes;

/// <summary>The board game's card motions: characters, the situation view, the master's hand locators and a console of buttons and index fields.</summary>
internal sealed class AnimalsMotionTestScene : ISceneBuilder
{
    public string Name => "AnimalsMotionTest";

    public void Build()
    {
        var master = Wiring.Create("MasterLocators");
        // Hand0 to Hand3 are children of MasterLocators and go in as the m_RightHandLocators
        // array.
        var hands = Enumerable.Range(0, 4).Select(i => Wiring.Create("Hand" + i, master.transform).transform).ToArray();
        var console = Wiring.Create("Console").transform;
        var starter = Wiring.Add<AnimalsMotionTest>(Wiring.Create(Name),
            ("m_CharacterCollectionObject", Wiring.Prefab("Character/CharacterCollection")),
            ("m_SituationViewObject", Wiring.Prefab("BoardGame/SituationView")),
            ("m_MasterLocatorController", Wiring.Add<HumanLocatorController>(master, ("m_RightHandLocators", hands))),
            ("m_MainCameraObject", Wiring.Create("Cameras")), ("m_AddCameraList", new Camera[0]), ("m_DebugConsoleParent", console));
        Buttons(console, starter, "GameStart");
        // DealCard takes a bool, so it cannot go through Buttons, which binds only parameterless
        // methods as UnityAction.
        Button(console, "DealCard", () => starter.DealCard(true));
        Button(console, "DealCardClosed", () => starter.DealCard(false));
        // Each pair names the index fields a method reads; e.g. MakeHand makes fields
        // MakeHandFieldIndex and MakeHandHandIndex, stored in m_MakeHandFieldIndex and
        // m_MakeHandHandIndex, then its button.
        foreach (var (method, fields) in new[] { ("MakeHand", "FieldIndex HandIndex"), ("ChangeCard", "HandIndex FieldIndex"), ("BlankShift", "FromIndex ToIndex") })
        {
            foreach (var field in fields.Split(' ')) Wiring.Set(starter, ("m_" + method + field, Field(console, method + field)));
            Buttons(console, starter, method);
        }
        Buttons(console, starter, "StockHand");
    }
}
