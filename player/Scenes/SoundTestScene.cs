using CriWare;
using Fensalix.Debug.System;
using Fensalix.Sound.Test;
using UnityEngine.UI;
using static Player.DebugConsole;

namespace Player.Scenes;

/// <summary>CRI sounds: a fixed cue played and stopped by SoundTest, and a CriPlayer playing the cue typed in its field at its slider's volume.</summary>
internal sealed class SoundTestScene : ISceneBuilder
{
    public string Name => "SoundTest";

    public void Build()
    {
        var console = Wiring.Create("Console").transform;
        var source = Wiring.Add<CriAtomSource>(Wiring.Create("SoundTestSource"), ("m_cueSheet", "Se"), ("m_cueName", "FxUiDecide01"));
        Buttons(console, Wiring.Add<SoundTest>(Wiring.Create(Name), ("m_Source", source)), "Play", "Stop");

        var slider = Wiring.Add<Slider>(Wiring.Create("Volume", console));
        var player = Wiring.Add<CriPlayer>(Wiring.Create("CriPlayer"), ("m_Source", Wiring.Add<CriAtomSource>(Wiring.Create("CriPlayerSource"))),
            ("m_CueIdText", Field(console, "CueId")), ("m_VolumeSlider", slider));
        slider.onValueChanged.AddListener(_ => player.VolumeChanged());
        Button(console, "CriPlay", player.Play);
        Button(console, "CriStop", player.Stop);
    }
}
