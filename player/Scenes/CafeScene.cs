/*
 * Builds the cafe: a MainCamera object with Camera, LocatorBinder and CameraController, and a Bg
 * object whose BgManager gets a Text on itself and the CarController of its Cars child.
 */
using Fensalix.Bg;
using HeavisideCreations.Graphics.Camera;
using HeavisideCreations.Graphics.Locator;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes;

/// <summary>The cafe (loaded additively by Main): the camera, and the background with the cars passing outside.</summary>
internal sealed class CafeScene : ISceneBuilder
{
    public string Name => "Cafe";

    public void Build()
    {
        var camera = Wiring.Create("MainCamera");
        Wiring.Add<Camera>(camera);
        Wiring.Add<LocatorBinder>(camera);
        Wiring.Add<CameraController>(camera);

        var bg = Wiring.Create("Bg");
        // Cars go from x -20 to x 20 at z 8, so at a speed of 8 a crossing of the 40 units takes 5
        // seconds.
        var cars = Wiring.Add<CarController>(Wiring.Create("Cars", bg.transform),
            ("m_CarStartPosition", new Vector3(-20f, 0f, 8f)), ("m_CarEndPosition", new Vector3(20f, 0f, 8f)),
            ("m_CarSpeedMps", 8f), ("m_CarPopTimeRange", new Vector2(6f, 15f)), ("m_PrefabList", new[] { "Bg/Car" }));
        Wiring.Add<BgManager>(bg, ("m_Text", Wiring.Add<Text>(bg)), ("m_CarController", cars));
    }
}
