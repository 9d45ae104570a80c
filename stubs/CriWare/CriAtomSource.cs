// Stand-in for CRI ADX's CriWare.CriAtomSource: there is no sound device, play and stop print "[audio]" lines (CRI is not available here).
using UnityEngine;

namespace CriWare;

public class CriAtomSource : MonoBehaviour
{
    [SerializeField] string m_cueSheet = "";
    [SerializeField] string m_cueName = "";
    [SerializeField] float m_volume = 1f;

    public string cueName { get => m_cueName; set => m_cueName = value; }
    public float volume { get => m_volume; set => m_volume = value; }

    public void Play() => Engine.Print($"[audio] play cue {m_cueSheet}/{m_cueName} on {name}");
    public void Stop() => Engine.Print($"[audio] stop cue {m_cueSheet}/{m_cueName} on {name}");
}
