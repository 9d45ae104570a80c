using System;
using HeavisideCreations;
using HeavisideCreations.Input;

namespace Fensalix.UI.Dialog
{
    /// <summary>ダイアログの表示 (System/DialogManager)</summary>
    internal sealed class DialogManager : MonoBehaviourEx, IDialogManager
    {
        public IObservable<int> CreateChoiceDialog(string message, string[] choices, int cancelIndex)
        {
            throw new NotImplementedException();
        }

        public IObservable<KeyBindCode> CreateKeyBindChangeDialog(int keyType, string label)
        {
            throw new NotImplementedException();
        }

        public void ExitDialog()
        {
            throw new NotImplementedException();
        }
    }
}
