/*
 * Adjusts BGM (index 0) and sound-effect (index 1) volume on the options screen with live preview.
 * While a change menu is open, every focus value of 0 or more is written to config, saved and
 * applied at once. The value before editing is recorded when a row is chosen. Cancel writes that
 * value back and refocuses it, while decide keeps the last focused value. In both cases the change
 * menu is disabled and the select menu re-enabled.
 */
using System;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Message;
using HeavisideCreations.UI.Menu;
using UniRx;

namespace Fensalix.Option
{
    internal sealed class OptionSoundMenuPresenter : OptionSubMenuPresenter
    {
        public override IObservable<Unit> SaveGameTriggered => Observable.Never<Unit>();
        protected override string ResetCategoryMid => "MID_DIALOG_OPTION_RESET_SOUND";

        /// <summary>
        /// The focus index and the volume are the same integer; an unknown row gives -1.
        /// </summary>
        private int GetVolume(int menuIndex)
        {
            switch (menuIndex)
            {
                case 0:
                    return ConfigManager.ConfigData.BgmVolume;
                case 1:
                    return ConfigManager.ConfigData.SeVolume;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Each branch saves and reapplies only on a real change, so repeated focus events at the
        /// same value do nothing.
        /// </summary>
        private void SetVolume(int menuIndex, int value)
        {
            switch (menuIndex)
            {
                case 0:
                    if (ConfigManager.ConfigData.BgmVolume != value)
                    {
                        ConfigManager.ConfigDataModifier.SetBgmVolume(value);
                        ConfigManager.Save();
                        ConfigManager.ReflectSoundConfig();
                    }
                    break;
                case 1:
                    if (ConfigManager.ConfigData.SeVolume != value)
                    {
                        ConfigManager.ConfigDataModifier.SetSeVolume(value);
                        ConfigManager.Save();
                        ConfigManager.ReflectSoundConfig();
                    }
                    break;
            }

        }

        protected override void InitializeSubMenu()
        {
            base.InitializeSubMenu();
            for (var i = 0; i < ChangeMenuPresenters.Length; i++)
            {
                var index = i;
                ChangeMenuPresenters[i].Cancelled
                    .Subscribe(_ => ChangeMenuCancelled(index)).AddTo(EnterDisposables);
                ChangeMenuPresenters[i].Decided
                    .Subscribe(_ => ChangeMenuDecided(index)).AddTo(EnterDisposables);
                // Negative focus values are dropped, so an unfocused change menu never writes a
                // volume.
                ChangeMenuPresenters[i].FocusingIndex
                    .Where(x => x >= 0)
                    .Subscribe(x => SetVolume(index, x)).AddTo(EnterDisposables);
                // FocusingIndex is subscribed before Enter, so the initial focus also reaches
                // SetVolume, which ignores it because the value is unchanged; for example, BGM 7
                // opens focused on 7.
                ChangeMenuPresenters[i].Enter(GetVolume(i), false);
            }
        }

        /// <summary>
        /// Volume of the row being edited, recorded in SelectMenuDecided and read back on cancel.
        /// </summary>
        private int m_OldValue;

        protected override void SelectMenuDecided(int index)
        {
            // Recorded before the base class enables the change menu, so it holds the value from
            // before any preview write.
            m_OldValue = GetVolume(index);
            base.SelectMenuDecided(index);
        }

        private void ChangeMenuCancelled(int index)
        {
            // Writes the recorded value back, undoing the previews: BGM at 8, moved to 3 and then
            // cancelled, is saved as 8 again.
            SetVolume(index, m_OldValue);
            ChangeMenuPresenters[index].Focus(m_OldValue);
            FinishChangeMenu(index);
        }

        private void ChangeMenuDecided(int index)
        {
            FinishChangeMenu(index);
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
