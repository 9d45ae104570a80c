// Stand-in for the HeavisideCreations framework's locators (the framework is not available here).
using UnityEngine;

namespace HeavisideCreations.Graphics.Locator;

public interface ILocatorBinder
{
    /// <summary>Makes the object follow the locator (a transform) with optional offsets; null unbinds.</summary>
    void Bind(Transform locator, Vector3? positionOffset = null, Quaternion? rotationOffset = null);
}

/// <summary>Binders of props a character's hands may take over.</summary>
public interface ILocatorBinderCollection { }

/// <summary>Follows the bound locator every frame.</summary>
public sealed class LocatorBinder : MonoBehaviourEx, ILocatorBinder
{
    private Transform m_Locator;
    private Vector3 m_PositionOffset;
    private Quaternion m_RotationOffset;

    public void Bind(Transform locator, Vector3? positionOffset = null, Quaternion? rotationOffset = null)
    {
        m_Locator = locator;
        m_PositionOffset = positionOffset ?? Vector3.zero;
        m_RotationOffset = rotationOffset ?? Quaternion.identity;
        LateUpdate();
    }

    private void LateUpdate()
    {
        if (m_Locator == null) return;
        transform.position = m_Locator.position + m_PositionOffset;
        transform.rotation = m_Locator.rotation * m_RotationOffset;
    }
}

/// <summary>The locators of a character: the camera's and the hands' (m_RightHandLocators, m_LeftHandLocators by slot).</summary>
public sealed class HumanLocatorController : MonoBehaviourEx
{
    [SerializeField] private Transform m_CameraLocator;
    [SerializeField] private Transform[] m_RightHandLocators;
    [SerializeField] private Transform[] m_LeftHandLocators;

    public Transform CameraLocator => m_CameraLocator;

    /// <summary>The binders of the props the hands may swap in.</summary>
    public ILocatorBinderCollection LocatorBinderCollection { get; set; }

    public Transform GetHandLocator(int handSlot, bool isLeftHand) => (isLeftHand ? m_LeftHandLocators : m_RightHandLocators)[handSlot];
}
