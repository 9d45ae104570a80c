// Stand-in for the HeavisideCreations framework's sound player base (the framework is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HeavisideCreations.Sound;

/// <summary>
/// Plays clips on channels (one AudioSource each, made on first use) and effect sources by name (m_AudioSources,
/// filled by the subclass). A sound plays at its user volume times its fader (fade) volume. User volume c
/// belongs to channel c; the effect sources use user volume 1. The first ConfigurableVolumeControllerCount user
/// volumes come from GetVolumeConfigCallback, the others are 1. Fades run on game time. The object is kept across scenes.
/// </summary>
public abstract class SoundPlayerBase : MonoBehaviourEx
{
    protected Dictionary<string, AudioSource> m_AudioSources;

    private const int c_EffectVolumeIndex = 1;

    private readonly Dictionary<int, AudioSource> m_Channels = new();
    private readonly Dictionary<AudioSource, Fade> m_Fades = new();

    /// <summary>The number of user volumes read from the config.</summary>
    protected abstract int ConfigurableVolumeControllerCount { get; }

    public GetVolumeConfigCallback GetVolumeConfigCallback { private get; set; }

    protected virtual void Awake() => DontDestroyOnLoad(gameObject);

    /// <summary>Applies the configured volumes to every sound again.</summary>
    public void ReflectSoundConfig()
    {
        foreach (var fade in m_Fades.Values) Apply(fade);
    }

    protected void PlayAudioClip(int channel, AudioClip clip, bool loop, int volumeParamIndex, float fadeDuration = 0f)
    {
        if (clip == null) return;
        var source = GetChannel(channel);
        void Play()
        {
            source.clip = clip;
            source.loop = loop;
            StartFade(source, channel, 1f, 1f, 0f, null);
            source.Play();
        }
        if (source.isPlaying && fadeDuration > 0f) StartFade(source, channel, -1f, 0f, fadeDuration, () => { source.Stop(); Play(); });
        else Play();
    }

    protected void StopChannel(int channel, int volumeParamIndex, float fadeDuration) => Stop(GetChannel(channel), channel, fadeDuration);

    protected void PlayAudioSource(string id, bool isLoop, int volumeParamIndex, float fadeDuration)
    {
        if (!TryGetSource(id, out var source)) return;
        source.loop = isLoop;
        StartFade(source, c_EffectVolumeIndex, fadeDuration > 0f ? 0f : 1f, 1f, fadeDuration, null);
        source.Play();
    }

    protected void StopAudioSource(string id, int volumeParamIndex, float fadeDuration)
    {
        if (TryGetSource(id, out var source)) Stop(source, c_EffectVolumeIndex, fadeDuration);
    }

    protected void PauseChannel(int channel) => GetChannel(channel).Pause();
    protected void ResumeChannel(int channel) => GetChannel(channel).UnPause();

    private bool TryGetSource(string id, out AudioSource source)
    {
        if (m_AudioSources.TryGetValue(id, out source)) return true;
        Debug.LogWarning($"No sound effect source named '{id}'.");
        return false;
    }

    private AudioSource GetChannel(int channel)
    {
        if (m_Channels.TryGetValue(channel, out var source)) return source;
        var channelObject = new GameObject($"Channel{channel}");
        channelObject.transform.SetParent(transform, false);
        return m_Channels[channel] = channelObject.AddComponent<AudioSource>();
    }

    private void Stop(AudioSource source, int volumeIndex, float fadeDuration)
    {
        if (source.isPlaying) StartFade(source, volumeIndex, -1f, 0f, fadeDuration, source.Stop);
    }

    /// <summary>Fades the source from `from` (or its current fade when negative) to `to`, then runs onFinished.</summary>
    private void StartFade(AudioSource source, int volumeIndex, float from, float to, float duration, Action onFinished)
    {
        if (!m_Fades.TryGetValue(source, out var fade)) m_Fades[source] = fade = new Fade { Source = source };
        fade.VolumeIndex = volumeIndex;
        if (from >= 0f) fade.Value = from;
        fade.Target = to;
        fade.Speed = duration > 0f ? Mathf.Abs(to - fade.Value) / duration : float.PositiveInfinity;
        fade.OnFinished = onFinished;
        Apply(fade);
        Step(fade, 0f);
    }

    private void Update()
    {
        foreach (var fade in m_Fades.Values.ToArray()) Step(fade, UnityEngine.Time.deltaTime);
    }

    private void Step(Fade fade, float deltaSeconds)
    {
        if (fade.Value != fade.Target)
        {
            var step = fade.Speed * deltaSeconds;
            fade.Value = float.IsInfinity(fade.Speed) || Mathf.Abs(fade.Target - fade.Value) <= step ? fade.Target
                : fade.Value + Mathf.Clamp(fade.Target - fade.Value, -step, step);
            Apply(fade);
        }
        if (fade.Value != fade.Target || fade.OnFinished == null) return;
        var onFinished = fade.OnFinished;
        fade.OnFinished = null;
        onFinished();
    }

    private void Apply(Fade fade)
    {
        var volume = fade.VolumeIndex < ConfigurableVolumeControllerCount && GetVolumeConfigCallback != null ? GetVolumeConfigCallback(fade.VolumeIndex) : 1f;
        fade.Source.volume = volume * fade.Value;
    }

    private sealed class Fade
    {
        public AudioSource Source;
        public int VolumeIndex;
        public float Value = 1f, Target = 1f, Speed;
        public Action OnFinished;
    }
}
