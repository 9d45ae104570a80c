/*
 * Lets the player pick the display language on the options screen; only change-menu index 0 is
 * handled. On entry each change menu is wired to cancel and decide handlers and opened with focus
 * on the current language. Picking the current language just closes the change menu. Picking a
 * different one asks for confirmation; on yes, the language is stored, saved and applied,
 * SaveGameTriggered fires, BGM stops and the Title scene is loaded. On no or on cancel, focus goes
 * back to the current language and control returns to the select menu.
 */
using System;
using Cysharp.Threading.Tasks;
using Fensalix.UI.Dialog;
using HeavisideCreations;
using HeavisideCreations.Message;
using HeavisideCreations.Scene;
using HeavisideCreations.Sound;
using HeavisideCreations.UI.Menu;
using UniRx;

namespace Fensalix.Option
{
    internal sealed class OptionLanguageMenuPresenter : OptionSubMenuPresenter
    {
        /// <summary>
        /// Emits once for each confirmed language change, after the new language is stored and
        /// before the scene change starts.
        /// </summary>
        private Subject<Unit> m_SaveGameTriggered = new Subject<Unit>();
        public override IObservable<Unit> SaveGameTriggered => m_SaveGameTriggered;
        protected override string ResetCategoryMid => "MID_DIALOG_OPTION_RESET_LANGUAGE";

        /// <summary>
        /// Reads the current language from the message manager as the integer of its enum. Any
        /// index other than 0 gives -1, and the change menu receives that value as its focus.
        /// </summary>
        private int GetValue(int menuIndex)
        {
            if (menuIndex == 0)
            {
                return (int)ServiceLocator.Resolve<IMessageManager>().Language.Value;
            }
            return -1;
        }

        /// <summary>
        /// Writes only when the value differs from the stored config, so choosing the same language
        /// triggers no save or reapply.
        /// </summary>
        private void SetValue(int menuIndex, int value)
        {
            if (menuIndex == 0)
            {
                if ((int)ConfigManager.ConfigData.Language != value)
                {
                    ConfigManager.ConfigDataModifier.SetLanguage((LanguageCode)value);
                    ConfigManager.Save();
                    ConfigManager.ReflectLanguageConfig();
                }
            }
        }

        protected override void InitializeSubMenu()
        {
            base.InitializeSubMenu();
            for (var i = 0; i < ChangeMenuPresenters.Length; i++)
            {
                // Copy of the loop variable so that each closure captures its own index rather
                // than the shared one.
                var index = i;
                ChangeMenuPresenters[i].Cancelled
                    .Subscribe(_ => ChangeMenuCancelled(index)).AddTo(EnterDisposables);
                ChangeMenuPresenters[i].Decided
                    .Subscribe(value => ChangeMenuDecided(index, value)).AddTo(EnterDisposables);
                // Handlers go into EnterDisposables, so Exit removes them and the next Enter does
                // not stack a second set.
                ChangeMenuPresenters[i].Enter(GetValue(index), false);
            }
        }

        private void ChangeMenuCancelled(int index)
        {
            // Puts focus back on the stored language so that a cancelled pick does not stay
            // highlighted.
            ChangeMenuPresenters[index].Focus(GetValue(index));
            FinishChangeMenu(index);
        }

        private void ChangeMenuDecided(int menuIndex, int selectedIndex)
        {
            if (GetValue(menuIndex) == selectedIndex)
            {
                FinishChangeMenu(menuIndex);
                return;
            }

            var nextLanguage = selectedIndex;
            var messageManager = ServiceLocator.Resolve<IMessageManager>();

            // NO is passed as the dialog's default result. The subscription is tied to this
            // object, not to EnterDisposables.
            ServiceLocator.Resolve<IDialogManager>().CreateChoiceDialog(
                messageManager.Get("MID_DIALOG_LANGUAGE_CHANGE_TEXT"),
                new[] { messageManager.Get("MID_SYSTEM_YES"), messageManager.Get("MID_SYSTEM_NO") },
                DialogResult.NO).Subscribe(result =>
                {
                    switch (result)
                    {
                        case DialogResult.YES:
                            // SetValue runs before the save trigger and the scene change, so the
                            // new language is already stored when Title loads.
                            SetValue(menuIndex, nextLanguage);
                            m_SaveGameTriggered.OnNext(Unit.Default);
                            // BGM is stopped with a 2.0 second argument. The Title load is started
                            // without awaiting, and Forget drops its task.
                            ServiceLocator.Resolve<ISoundPlayer>().StopBgm(2.0f);
                            ServiceLocator.Resolve<ISceneManager>().ChangeSceneAsync("Title", null).Forget();
                            ServiceLocator.Resolve<IDialogManager>().ExitDialog();
                            break;
                        case DialogResult.NO:
                            ServiceLocator.Resolve<IDialogManager>().ExitDialog();
                            // The dialog closes first; then the change menu gets its focus reset
                            // and hands control back to the select menu.
                            ChangeMenuCancelled(menuIndex);
                            break;
                    }
                }).AddTo(this);
        }

        private void FinishChangeMenu(int index)
        {
            ChangeMenuPresenters[index].SetEnabled(false);
            SelectMenuPresenter.SetEnabled(true);
        }

        protected override void ResetImpl()
        {
        }
    }
}
