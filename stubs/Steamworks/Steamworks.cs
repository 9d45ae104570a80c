// Stand-in for Steamworks.NET's user, stats and utils calls: a local sign-in that records achievements (Steam is not available here).
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks;

public struct CSteamID
{
    public ulong m_SteamID;
    public CSteamID(ulong id) => m_SteamID = id;
    public override string ToString() => m_SteamID.ToString();
}

public static class SteamUser
{
    public static CSteamID GetSteamID() => new CSteamID(76561198000000001UL);
}

public static class SteamUtils
{
    public static string GetSteamUILanguage() => "english";
}

/// <summary>Achievements are recorded for the run and printed as "[steam]" lines.</summary>
public static class SteamUserStats
{
    static readonly HashSet<string> s_Achieved = new();
    static SteamUserStats() => Engine.Resetting += s_Achieved.Clear;

    public static bool RequestCurrentStats() => true;
    public static bool SetAchievement(string pchName)
    {
        if (s_Achieved.Add(pchName)) Engine.Print($"[steam] achievement {pchName} unlocked");
        return true;
    }
    public static bool StoreStats() { Engine.Print("[steam] stats stored"); return true; }
}
