// Stand-in for the HeavisideCreations framework's loading screen hookup (the framework is not available here).
using UnityEngine;

namespace HeavisideCreations.Core;

/// <summary>
/// The loading screen (root of the System/LoadingView prefab): kept across scenes, hidden at start, shown by
/// SceneManager while a scene loads. m_ViewObject is what is shown.
/// </summary>
public sealed class LoadingView : MonoBehaviourEx
{
    [SerializeField] private GameObject m_ViewObject;

    internal static LoadingView Current { get; private set; }

    private void Awake()
    {
        Current = this;
        DontDestroyOnLoad(gameObject);
        m_ViewObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (Current == this) Current = null;
    }

    internal static void SetShown(bool isShown)
    {
        if (Current != null) Current.m_ViewObject.SetActive(isShown);
    }
}
