// Stand-in for the Steamworks.NET SteamManager component: signed in only when the host runs with --steam (Steam is not available here).
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    static SteamManager s_Instance;
    bool m_Initialized;

    /// <summary>Reading it creates the manager if none exists, like the original component.</summary>
    public static bool Initialized => (s_Instance != null ? s_Instance : new GameObject("SteamManager").AddComponent<SteamManager>()).m_Initialized;

    void Awake()
    {
        if (s_Instance != null) return;
        s_Instance = this;
        m_Initialized = Engine.SteamEnabled;
        if (m_Initialized) Engine.Print($"[steam] signed in as {Steamworks.SteamUser.GetSteamID()}");
    }

    void OnDestroy() { if (s_Instance == this) s_Instance = null; }
}
