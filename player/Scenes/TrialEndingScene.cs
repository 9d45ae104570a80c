using HeavisideCreations.Tween;
using HeavisideCreations.UI.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes;

/// <summary>The trial ending: a menu whose single row returns to the title, and the fader it fades in from.</summary>
internal sealed class TrialEndingScene : ISceneBuilder
{
    public string Name => "TrialEnding";

    public void Build()
    {
        var menu = Wiring.Create("Menu");
        Wiring.Add<ListMenuView>(menu);
        Wiring.Add<MenuPresenter>(menu);
        var row = Wiring.Create("Back", menu.transform);
        Wiring.Add<Text>(row);
        Wiring.Add<MenuItem>(row, ("m_MessageId", "MID_SYSTEM_BACK"));
        var fader = Wiring.Create("Fader");
        Wiring.Add<Image>(fader, ("m_Color", Color.black));
        Wiring.Add<Fensalix.Main.TrialEnding.TrialEndingStarter>(Wiring.Create("TrialEndingStarter"),
            ("m_MenuPresenterObject", menu), ("m_Fader", Wiring.Add<AlphaTweener>(fader)));
    }
}
