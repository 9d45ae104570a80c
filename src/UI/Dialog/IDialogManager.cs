/*
 * Contract of the dialog service: choice and key-bind dialogs report through observables, and
 * ExitDialog closes whichever one is open.
 */
using System;
using HeavisideCreations.Input;

namespace Fensalix.UI.Dialog
{
    /// <summary>ダイアログの表示</summary>
    internal interface IDialogManager
    {
        /// <summary>選ばれた選択肢の番号を流す。</summary>
        IObservable<int> CreateChoiceDialog(string message, string[] choices, int cancelIndex);
        IObservable<KeyBindCode> CreateKeyBindChangeDialog(int keyType, string label);
        void ExitDialog();
    }
}
