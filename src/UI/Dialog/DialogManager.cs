/*
 * Shows a dialog window with a message and either a choice menu or key capture. It also offers a
 * static ChooseAsync that runs a choice menu over a caller's row template without this window. The
 * component survives scene loads and registers itself as the IDialogManager. Only one dialog is
 * held at a time: each opening goes through Open, which first disposes whatever m_Dialog holds,
 * and ExitDialog disposes it and hides the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Input;
using HeavisideCreations.UI.Menu;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.UI.Dialog
{
    /// <summary>ダイアログの表示 (System/DialogManager)。開いている間は他の入力を受け付けない</summary>
    internal sealed class DialogManager : MonoBehaviourEx, IDialogManager
    {
        /// <summary>メニューより先に入力を受ける優先度</summary>
        private const int c_Priority = 100;
        /// <summary>ChooseAsync のメニューの優先度 (other menus')</summary>
        private const int c_MenuPriority = 10;

        /// <summary>
        /// Scanned on each input call of a key-bind dialog; GetValues returns the values in
        /// ascending order.
        /// </summary>
        private static readonly KeyCode[] s_KeyCodes = (KeyCode[])Enum.GetValues(typeof(KeyCode));

        /// <summary>ダイアログの窓 (閉じている間は非表示)</summary>
        [SerializeField]
        private GameObject m_WindowObject;
        [SerializeField]
        private Text m_MessageText;
        /// <summary>選択肢1行の雛形 (非表示、MenuItemとText)</summary>
        [SerializeField]
        private GameObject m_ChoiceObject;

        /// <summary>開いているダイアログの入力と選択肢</summary>
        private IDisposable m_Dialog;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            // The registration is disposed together with this component.
            ServiceLocator.Register<IDialogManager>(this).AddTo(this);
        }

        /// <summary>
        /// The returned subject emits the decided row index, or cancelIndex on cancel, and nothing
        /// here completes it. The menu stays open after a decision until ExitDialog disposes the
        /// menu, both subscriptions and the cloned rows together.
        /// </summary>
        public IObservable<int> CreateChoiceDialog(string message, string[] choices, int cancelIndex)
        {
            var result = new Subject<int>();
            Open(message);
            var menu = CreateChoiceMenu(m_ChoiceObject, choices, c_Priority, out var rows);
            m_Dialog = new CompositeDisposable
            {
                menu,
                menu.Decided.Subscribe(result.OnNext),
                menu.Cancelled.Subscribe(_ => result.OnNext(cancelIndex)),
                Disposable.Create(() => Array.ForEach(rows, row => Destroy(row))),
            };
            // Focus starts on the first row.
            menu.Enter(0);
            return result;
        }

        /// <summary>
        /// Shows a choice menu over copies of the row template until a row is decided and returns it; -1 when the cancel
        /// key is pressed (only if cancellable) or the token is cancelled.
        /// </summary>
        public static async UniTask<int> ChooseAsync(GameObject template, IReadOnlyList<string> choices, bool isCancellable,
            CancellationToken cancellationToken)
        {
            // A value of -2 means still waiting; a decision sets 0 or more, and a cancel sets -1.
            var result = -2;
            var menu = CreateChoiceMenu(template, choices, c_MenuPriority, out var rows);
            using (menu)
            using (menu.Decided.Subscribe(index => result = index))
            using (menu.Cancelled.Subscribe(_ => result = isCancellable ? -1 : result))
            {
                await menu.Enter(0);
                // Polls once per frame; the token is checked only here, and if it is cancelled,
                // result stays -2.
                while (result < -1 && !cancellationToken.IsCancellationRequested) { await UniTask.DelayFrame(1); }
            }
            // The rows are destroyed after the menu and its subscriptions have been disposed.
            foreach (var row in rows) { Destroy(row); }
            // Turns a pending -2 into -1, so a cancelled token and the cancel key give the same
            // result: Max(-2, -1) = -1.
            return Math.Max(result, -1);
        }

        /// <summary>A menu over copies of the hidden row template (MenuItem and Text), one per choice, beside it.</summary>
        private static IMenuPresenter CreateChoiceMenu(GameObject template, IEnumerable<string> choices, int priority, out GameObject[] rows)
        {
            // One clone per choice, placed under the template's parent; ToArray runs the Select at
            // once, so every row exists before the view is built. With no choices, rows is empty.
            rows = choices.Select(choice =>
            {
                var row = Instantiate(template, template.transform.parent);
                row.GetComponent<Text>().text = choice;
                row.SetActive(true);
                return row;
            }).ToArray();
            // Items are passed in the order of the choices, one IMenuItem from each row.
            return MenuPresenterFactory.CreateMenuPresenter(priority, 0,
                MenuViewFactory.CreateMenuView(rows.Select(row => row.GetComponent<IMenuItem>()).ToArray(), null), null, null, null);
        }

        public IObservable<KeyBindCode> CreateKeyBindChangeDialog(int keyType, string label)
        {
            var result = new Subject<KeyBindCode>();
            Open(label);
            // Every input goes to the dialog; the first key pressed is the new bind.
            var inputtable = InputtableFactory.CreateInputtable(c_Priority, 0, (input, deltaSeconds, unscaledDeltaSeconds) =>
            {
                // With no key going down this frame, this gives KeyCode.None, the enum default,
                // and nothing is emitted; with several keys in one frame, the lowest KeyCode value
                // wins.
                var keyCode = s_KeyCodes.FirstOrDefault(Input.GetKeyDown);
                if (keyCode != KeyCode.None) result.OnNext(new KeyBindCode(keyCode));
                return true;
            });
            inputtable.IsInputEnabled = true;
            // Held here so that ExitDialog, or the next Open, disposes the input handler.
            m_Dialog = inputtable;
            return result;
        }

        public void ExitDialog()
        {
            // With no dialog open, m_Dialog is null and only the window is hidden.
            m_Dialog?.Dispose();
            m_Dialog = null;
            m_WindowObject.SetActive(false);
        }

        private void Open(string message)
        {
            // Closes any dialog still open, so its input, menu and rows do not stay alive under
            // the new one.
            ExitDialog();
            m_MessageText.text = message;
            m_WindowObject.SetActive(true);
        }
    }
}
