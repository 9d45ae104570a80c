/*
 * Lets the player rebind input actions from the options screen. Each select-menu index points by
 * position into both c_KeyTypeList and m_MenuItemList, so the two arrays must stay in the same
 * order. On entry every item shows its current binding. Deciding an item marks it as changing and
 * opens a key-bind dialog. When the dialog returns a code, the binding is written for the active
 * device type, saved, redrawn and applied, and then the dialog is closed.
 */
using System;
using Cysharp.Threading.Tasks;
using Fensalix.UI.Dialog;
using HeavisideCreations;
using HeavisideCreations.Input;
using HeavisideCreations.Message;
using HeavisideCreations.UI.Menu;
using UniRx;
using UnityEngine;

namespace Fensalix.Option
{
    /// <summary>
    /// 入力設定メニューのプレゼンター
    /// </summary>
    internal sealed class OptionInputMenuPresenter : OptionSubMenuPresenter
    {
        /// <summary>
        /// 各ボタンを押したときに、どのボタンか
        /// </summary>
        private static readonly (int keyType, string labelMid)[] c_KeyTypeList =
        {
            (0, "MID_OPTION_INPUT_ARROW_UP"),
            (1, "MID_OPTION_INPUT_ARROW_DOWN"),
            (2, "MID_OPTION_INPUT_ARROW_LEFT"),
            (3, "MID_OPTION_INPUT_ARROW_RIGHT"),
            (4, "MID_OPTION_INPUT_DECIDE"),
            (5, "MID_OPTION_INPUT_CANCEL"),
            (7, "MID_OPTION_INPUT_COMMAND_NORTH"),
            (8, "MID_OPTION_INPUT_PAUSE"),
            (9, "MID_OPTION_INPUT_SMARTPHONE"),
            (10, "MID_OPTION_INPUT_R1")
        };
        /// <summary>
        /// Display rows in the same order as c_KeyTypeList; SelectMenuDecided uses one index for
        /// both, so each select index needs an entry here.
        /// </summary>
        [SerializeField]
        private OptionKeyMenuItem[] m_MenuItemList;

        /// <summary>
        /// Rebinding never asks for a game save, so this stream never emits.
        /// </summary>
        public override IObservable<Unit> SaveGameTriggered => Observable.Never<Unit>();

        protected override string ResetCategoryMid => "MID_DIALOG_OPTION_RESET_INPUT";

        protected override void InitializeSubMenu()
        {
            base.InitializeSubMenu();
            for (var i = 0; i < m_MenuItemList.Length; i++)
            {
                m_MenuItemList[i].DisplayKey();
            }
        }

        protected override void SelectMenuDecided(int index)
        {
            // The key-type code is not the index: the table has no code 6, so index 6 gives key
            // type 7 and index 9 gives 10.
            var targetKeyType = c_KeyTypeList[index];
            m_MenuItemList[index].DisplayChanging();

            var messageManager = ServiceLocator.Resolve<IMessageManager>();

            // The result subscription is tied to this object's lifetime, not to EnterDisposables,
            // so Exit does not cancel it.
            ServiceLocator.Resolve<IDialogManager>()
                .CreateKeyBindChangeDialog(targetKeyType.keyType, messageManager.Get(targetKeyType.labelMid))
                .Subscribe(result =>
                {
                    // The code is stored for whichever device set is active when the result
                    // arrives, keyboard or gamepad.
                    if (ServiceLocator.Resolve<IKeyBind>().InputType == DeviceInputType.Keyboard)
                    {
                        ConfigManager.ConfigDataModifier.SetKeyboardBindCode(targetKeyType.keyType, result, true);
                    }
                    else
                    {
                        ConfigManager.ConfigDataModifier.SetGamepadBindCode(targetKeyType.keyType, result, true);
                    }
                    // The new code is persisted first, then the row is redrawn from config, then
                    // the input config is applied, and only then is the dialog closed.
                    ConfigManager.Save();
                    m_MenuItemList[index].DisplayKey();
                    ConfigManager.ReflectInputConfig();
                    ServiceLocator.Resolve<IDialogManager>().ExitDialog();
                }).AddTo(this);
        }

        protected override void ResetImpl()
        {
        }
    }
}
