// Stand-in for UnityEngine.AudioSource and AudioClip: there is no sound device, playing prints "[audio]" lines (Unity is not available here).
namespace UnityEngine;

/// <summary>A blank clip named by its address (the sound files are missing).</summary>
public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    [SerializeField] AudioClip m_Clip;
    [SerializeField] float m_Volume = 1f;
    [SerializeField] bool m_Loop;
    bool m_Playing, m_Paused;
    int m_PlayFrame;

    public AudioClip clip { get => m_Clip; set => m_Clip = value; }
    public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
    public bool loop { get => m_Loop; set => m_Loop = value; }
    /// <summary>A looping clip plays until stopped; a blank one-shot clip is over after its first frame.</summary>
    public bool isPlaying => m_Playing && !m_Paused && (m_Loop || Time.frameCount == m_PlayFrame);

    string Describe(AudioClip c) => $"{(c == null ? "(no clip)" : c.name)} on {name}";
    public void Play()
    {
        m_Playing = true; m_Paused = false; m_PlayFrame = Time.frameCount;
        Engine.Print($"[audio] play {Describe(m_Clip)}{(m_Loop ? " (loop)" : "")}");
    }
    public void Stop()
    {
        if (m_Playing) Engine.Print($"[audio] stop {Describe(m_Clip)}");
        m_Playing = m_Paused = false;
    }
    public void Pause() { if (isPlaying) { m_Paused = true; Engine.Print($"[audio] pause {Describe(m_Clip)}"); } }
    public void UnPause() { if (m_Paused) { m_Paused = false; Engine.Print($"[audio] resume {Describe(m_Clip)}"); } }
}
