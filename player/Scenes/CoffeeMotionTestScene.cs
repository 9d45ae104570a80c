/*
 * Builds the clerk's coffee-motion scene and shares its stage with CustomerMotionTestScene through
 * Stage. Stage places the prop prefabs, creates the master and camera, and returns the field-value
 * pairs both starters take, with the master animator's states chosen by the caller. Build adds
 * what only the clerk's starter reads, a camera FOV tweener and a CanisterIndex field, and puts
 * its console under a DebugObjectOpenButton.
 */
using Fensalix.Coffee.Test;
using Fensalix.Debug;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Tween;
using UnityEngine;
using static Player.DebugConsole;

namespace Player.Scenes;

/// <summary>The clerk's coffee motions: the coffee props, the master with its locators and animators, the camera, and a console of buttons under the debug open button.</summary>
internal sealed class CoffeeMotionTestScene : ISceneBuilder
{
    public string Name => "CoffeeMotionTest";

    public void Build()
    {
        var console = Wiring.Create("Console").transform;
        // The animator's state names form their own list apart from the button methods below; e.g.
        // the animator has KettleIdle and MillRotation while the buttons call KettleStart and
        // RotateMill.
        var starter = Wiring.Add<CoffeeMotionTest>(Wiring.Create(Name), Stage(out var camera,
            "DripStart", "SpoonNormal", "CanisterChoice", "KettleIdle", "KettleStop", "DripShake", "MillRotation", "CupFill", "MillStart"));
        // Stage hands the camera back through its out parameter so the FovTweener can be added to
        // that same object.
        Wiring.Set(starter, ("m_CameraFovTweener", Wiring.Add<FovTweener>(camera)), ("m_CanisterIndex", Field(console, "CanisterIndex")));
        // The open button is given the console transform as its node.
        Wiring.Add<DebugObjectOpenButton>(Wiring.Create("DebugObjectOpenButton"), ("m_Node", console));
        Buttons(console, starter, "DripStart", "SpoonNormal", "CanisterChoice", "KettleStart", "KettleStop", "DripShake", "RotateMill", "Pour", "MillStart");
    }

    /// <summary>What both coffee motion starters read: the prop root, the master's locators and animators, the camera's binder.</summary>
    internal static (string, object)[] Stage(out GameObject camera, params string[] masterStates)
    {
        // All eight prop prefabs go under one Props root, which starters receive as m_PropRoot.
        var props = Wiring.Create("Props");
        foreach (var prop in new[] { "Mill", "Dripper", "Kettle", "Cup", "Measure", "Canister0", "Canister1", "Canister2" })
            Wiring.Prefab("Prop/Coffee/" + prop, props.transform);
        var master = Wiring.Create("Master");
        camera = Wiring.Create("Camera");
        Wiring.Add<Camera>(camera);
        // The master's CameraLocator child becomes the locator controller's m_CameraLocator; the
        // water, coffee bean and paper filter animators each get a single state.
        return new (string, object)[] { ("m_PropRoot", props), ("m_CameraBinder", Wiring.Add<LocatorBinder>(camera)),
            ("m_MasterLocatorController", Wiring.Add<HumanLocatorController>(master, ("m_CameraLocator", Wiring.Create("CameraLocator", master.transform).transform))),
            ("m_MasterAnimator", Animator(master, masterStates)), ("m_WaterAnimator", Animator(Wiring.Create("Water", master.transform), "Start")),
            ("m_CoffeeBeanAnimator", Animator(Wiring.Create("CoffeeBean", master.transform), "Scoop")),
            ("m_PaperFilterAnimator", Animator(Wiring.Create("PaperFilter", master.transform), "CupFill")) };
    }
}
