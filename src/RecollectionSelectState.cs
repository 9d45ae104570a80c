/*
 * Runs the recollection-select screen as one pausable state. On its first update it plays
 * background music, sets the background, and opens a smartphone menu in recollection-select mode
 * that cannot be closed and starts on a preset recollection. When the menu reports a choice, the
 * state stores it in DecidedMaster, disables the menu, and runs an async sequence: stop the music,
 * fade the global fader, remove all characters, wait for the menu to exit, then set IsFinished.
 * The presenter, the subscription and the cancellation source all go into Disposables, so
 * disposing the state tears them down and cancels the sequence.
 */
using System;
using Fensalix.Bg;
using Fensalix.Day;
using Fensalix.Recollection.Model;
using Fensalix.SmartPhone;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.StateMachine;
using HeavisideCreations.Time;
using UniRx;
using ISound = HeavisideCreations.Sound.ISound;

namespace Fensalix
{
    sealed class RecollectionSelectState : PausableStateBase
    {
        public IRecollectionMaster DecidedMaster { get; private set; }

        private bool m_isInitialized;

        private readonly DayArgs m_Args;
        private readonly BackgroundType m_BackgroundType;
        private readonly IRecollectionMaster m_InitialSelectedRecollection;

        public RecollectionSelectState(DayArgs args, BackgroundType backgroundType, IRecollectionMaster initialSelectedRecollection)
        {
            m_Args = args;
            m_BackgroundType = backgroundType;
            m_InitialSelectedRecollection = initialSelectedRecollection;
        }

        protected override void UpdateImpl(float deltaSeconds)
        {
            // The flag makes the setup run once, on the first update, instead of every frame.
            if (!m_isInitialized)
            {
                ServiceLocator.Resolve<HeavisideCreations.Sound.ISoundPlayer>().PlayBgm("Master_Pandetica_0408_48kHz24bit");
                ServiceLocator.Resolve<IBgManager>().SetType(m_BackgroundType);
                SmartPhoneMenuArgs args
                        = SmartPhoneUtil.CreateArgs(m_Args.UserData, m_Args.MessageLog, SmartPhoneOpenMode.RecollectionSelect,
                                                    isSingleMode: false,
                                                    isTitleScene: false,
                                                    isProhibitedToClose: true);
                args.InitialSelectedRecollection = m_InitialSelectedRecollection;
                ISmartPhoneMenuPresenter presenter = SmartPhoneUtil.OpenSmartPhone(args);
                // Tying the presenter to Disposables closes the menu together with the state.
                presenter.AddTo(Disposables);
                presenter
                        .RecollectionDecided
                        .Subscribe(master => RecollectionDecided(presenter, master))
                        .AddTo(Disposables);
                m_isInitialized = true;
            }
        }

        private void RecollectionDecided(ISmartPhoneMenuPresenter presenter, IRecollectionMaster master)
        {
            DecidedMaster = master;
            // メニュー呼び出し後に決定されることはないので、ここで無効にしておきます
            presenter.SetEnabled(false);

            // Disposing Disposables cancels this token, which ends the fade-and-exit sequence
            // early.
            var cancellationDisposable = new CancellationDisposable().AddTo(Disposables);

            UniTask.Void(async token =>
            {
                ServiceLocator.Resolve<HeavisideCreations.Sound.ISoundPlayer>().StopBgm(2.0f);
                m_Args.GlobalFaderTweener.gameObject.SetActive(true);
                // The alpha is reset first so the transition starts from a transparent fader,
                // whatever alpha an earlier fade left.
                m_Args.GlobalFaderTweener.SetAlpha(0.0f);
                await m_Args.GlobalFaderTweener.StartTransition(1.0f, 1.0f, 0.0f, isForward: false, token);
                m_Args.CharacterCollection.RemoveAllCharacters();
                await presenter.Exit(token);
                // If the sequence was cancelled during the awaits, IsFinished stays false.
                if (token.IsCancellationRequested) { return; }
                IsFinished = true;
            }, cancellationDisposable.Token);
        }
    }
}
