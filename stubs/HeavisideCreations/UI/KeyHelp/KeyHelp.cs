// Stand-in for the HeavisideCreations framework's key help (the framework is not available here).
using System.Collections.Generic;
using System.Linq;
using HeavisideCreations.Core.Input;
using HeavisideCreations.Input;
using HeavisideCreations.Message;
using UnityEngine;
using UnityEngine.UI;

namespace HeavisideCreations.UI.KeyHelp;

/// <summary>One help line: the keys bound to the key types and what they do (a message id).</summary>
public interface IKeyHelpViewModel
{
    string MessageId { get; }
    IReadOnlyList<int> KeyTypes { get; }
}

public interface IKeyHelpListView
{
    void ShowKeyHelpList(IEnumerable<IKeyHelpViewModel> keyHelps);
    void Hide();
}

public static class KeyHelpViewModelFactory
{
    public static IKeyHelpViewModel Create(string mid, int[] keyTypes) => new KeyHelpViewModel { MessageId = mid, KeyTypes = keyTypes };

    private sealed class KeyHelpViewModel : IKeyHelpViewModel
    {
        public string MessageId { get; set; }
        public IReadOnlyList<int> KeyTypes { get; set; }
    }
}

/// <summary>
/// Writes one line per help into m_Text, e.g. "[Up/Down] Select", with
/// the current key binds and the message in the current language. Hide deactivates the object.
/// </summary>
public sealed class KeyHelpListView : MonoBehaviourEx, IKeyHelpListView
{
    [SerializeField] private Text m_Text;

    public void ShowKeyHelpList(IEnumerable<IKeyHelpViewModel> keyHelps)
    {
        var keyBind = ServiceLocator.Resolve<IKeyBind>();
        var messages = ServiceLocator.Resolve<IMessageManager>();
        string KeyName(int keyType) => (keyBind.GetKeyBindCode(keyType) ?? InputDeviceControllerFactory.GetDefaultKeyboardBindCode(keyType))?.ToString() ?? "?";
        m_Text.text = string.Join("\n", keyHelps.Select(help => $"[{string.Join("/", help.KeyTypes.Select(KeyName))}] {messages.Get(help.MessageId)}"));
        gameObject.SetActive(true);
    }

    public void Hide() => gameObject.SetActive(false);
}
