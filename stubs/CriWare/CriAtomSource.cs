// Stand-in for CRI ADX's CriWare.CriAtomSource: there is no sound device, play and stop print "[audio]" lines (CRI is not available here).
using UnityEngine;

namespace CriWare;

public struct CriAtomExPlayback
{
    public uint id;
}

public class CriAtomSource : MonoBehaviour
{
    static uint s_NextId;
    [SerializeField] string m_cueSheet = "";
    [SerializeField] string m_cueName = "";
    [SerializeField] float m_volume = 1f;
    [SerializeField] bool m_loop;

    public string cueSheet { get => m_cueSheet; set => m_cueSheet = value; }
    public string cueName { get => m_cueName; set => m_cueName = value; }
    public float volume { get => m_volume; set => m_volume = value; }
    public bool loop { get => m_loop; set => m_loop = value; }

    public CriAtomExPlayback Play()
    {
        Engine.Print($"[audio] play cue {m_cueSheet}/{m_cueName} on {name}");
        return new CriAtomExPlayback { id = ++s_NextId };
    }
    public void Stop() => Engine.Print($"[audio] stop cue {m_cueSheet}/{m_cueName} on {name}");
}
