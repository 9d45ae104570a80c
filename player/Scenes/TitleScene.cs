using HeavisideCreations.Tween;
using HeavisideCreations.UI.KeyHelp;
using HeavisideCreations.UI.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes;

/// <summary>The title: logo and its fade cover, the title menu's six rows, the key help and the parent of the menus opened on top.</summary>
internal sealed class TitleScene : ISceneBuilder
{
    /// <summary>Rows in the order TitleMenuPresenter maps them (with no save, rows 0 and 2 are disabled).</summary>
    static readonly (string Name, string MessageId)[] s_Rows =
    {
        ("Continue", "MID_TITLE_CONTINUE"), ("NewGame", "MID_TITLE_NEW_GAME"), ("LoadGame", "MID_TITLE_LOAD_GAME"),
        ("Option", "MID_TITLE_OPTION"), ("Credit", "MID_TITLE_CREDIT"), ("Exit", "MID_TITLE_EXIT"),
    };

    public string Name => "Title";

    public void Build()
    {
        var logo = Wiring.Create("TitleLogo");
        Wiring.Add<Text>(logo, ("m_Text", "Fensalix"));
        var menu = Wiring.Create("TitleMenu");
        var rows = System.Array.ConvertAll(s_Rows, row =>
        {
            var item = Wiring.Create(row.Name, menu.transform);
            Wiring.Add<Text>(item);
            Wiring.Add<MenuItem>(item, ("m_MessageId", row.MessageId));
            return item;
        });
        Wiring.Add<Fensalix.Title.TitleMenuView>(menu, ("m_MenuItemObjects", rows));
        var keyHelp = Wiring.Create("KeyHelp");
        Wiring.Add<KeyHelpListView>(keyHelp, ("m_Text", Wiring.Add<Text>(keyHelp)));
        var menuParent = Wiring.Create("MenuParent");
        var fade = Wiring.Create("TitleLogoFade");
        Wiring.Add<Image>(fade, ("m_Color", Color.black));
        Wiring.Add<Fensalix.Title.TitleStarter>(Wiring.Create("TitleStarter"),
            ("m_TitleMenuViewObject", menu), ("m_KeyHelpListViewObject", keyHelp), ("m_MenuParent", menuParent.transform),
            ("m_TitleLogoFadeTweener", Wiring.Add<AlphaTweener>(fade)), ("m_TitleLogoTweener", Wiring.Add<AlphaTweener>(logo)));
    }
}
