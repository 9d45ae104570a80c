using Fensalix.Test;
using UnityEngine.UI;

namespace Player.Scenes;

/// <summary>The system test scene: its starter with a menu of the test menu view, two test rows and their enable texts.</summary>
internal sealed class SystemTestScene : ISceneBuilder
{
    public string Name => "SystemTest";

    public void Build()
    {
        var parent = Wiring.Create("MenuParent");
        var menu = Wiring.Create("Menu1", parent.transform);
        Wiring.Add<MenuViewTest>(menu);
        foreach (var name in new[] { "Item0", "Item1" })
        {
            var row = Wiring.Create(name, menu.transform);
            Wiring.Add<Text>(row, ("m_Text", name));
            Wiring.Add<EnableText>(row);
            Wiring.Add<MenuItemViewTest>(row);
        }
        Wiring.Add<SystemTest>(Wiring.Create(Name), ("m_MenuParent", parent), ("m_Menu1", menu));
    }
}
