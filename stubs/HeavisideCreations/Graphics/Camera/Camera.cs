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

/// <summary>
/// The game camera: registers ICamera while it exists. m_Camera is the Camera (in its children when unset),
/// m_LocatorBinder moves the camera (on its object when unset).
/// </summary>
public sealed class CameraController : TweenerBase, ICamera
{
    [SerializeField] private UnityEngine.Camera m_Camera;
    [SerializeField] private LocatorBinder m_LocatorBinder;

    public ILocatorBinder LocatorBinder => m_LocatorBinder != null ? m_LocatorBinder : m_LocatorBinder = GetComponent<LocatorBinder>();

    private void Awake() => ServiceLocator.Register<ICamera>(this).AddTo(this);

    public UniTask ChangeFov(float fov, float duration = 0.5f, float delay = 0f)
    {
        if (m_Camera == null) m_Camera = GetComponentInChildren<UnityEngine.Camera>();
        var from = m_Camera.fieldOfView;
        return Tween(duration, delay, default, t => m_Camera.fieldOfView = Mathf.Lerp(from, fov, t));
    }
}
