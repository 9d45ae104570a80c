// Stand-in for the HeavisideCreations framework's game camera (the framework is not available here).
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Time;
using HeavisideCreations.Tween;
using UniRx;
using UnityEngine;

namespace HeavisideCreations.Graphics.Camera;

public interface ICamera : IPausable
{
    /// <summary>Changes the field of view over duration seconds (game time) after delay seconds.</summary>
    UniTask ChangeFov(float fov, float duration = 0.5f, float delay = 0f);

    /// <summary>Binds the camera to a locator (it follows the locator).</summary>
    ILocatorBinder LocatorBinder { get; }
}

/// <summary>The game camera: registers ICamera while it exists; the Camera and the LocatorBinder that moves it are on its object.</summary>
public sealed class CameraController : TweenerBase, ICamera
{
    public ILocatorBinder LocatorBinder => GetComponent<LocatorBinder>();

    private void Awake() => ServiceLocator.Register<ICamera>(this).AddTo(this);

    public UniTask ChangeFov(float fov, float duration, float delay)
    {
        var camera = GetComponent<UnityEngine.Camera>();
        var from = camera.fieldOfView;
        return Tween(duration, delay, default, t => camera.fieldOfView = Mathf.Lerp(from, fov, t));
    }
}
