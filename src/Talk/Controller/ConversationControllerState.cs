/*
 * Plays a conversation as a pausable state. On its first update it resolves the day arguments and
 * talk view, registers an input handler and starts RunAsync, which pops topics from the talk
 * controller until none is left and runs each topic's commands from the topic master. Message
 * commands wait until the decide key sets m_isDecided; choice commands await the view and set the
 * chosen candidate's general flag on the controller. The input handler acts only while a message
 * or choice waits and the state is not paused, and can also open the smartphone. Dispose cancels
 * the run, which then stops without hiding the view or finishing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Fensalix.Character;
using Fensalix.Character.Test;
using Fensalix.Day;
using Fensalix.Talk.Model;
using Fensalix.Talk.View;
using HeavisideCreations;
using HeavisideCreations.Graphics.Camera;
using HeavisideCreations.Input;
using HeavisideCreations.Message;
using HeavisideCreations.Sound;
using HeavisideCreations.StateMachine;
using HeavisideCreations.Time;
using UniRx;

namespace Fensalix.Talk.Controller
{
    /// <summary>
    /// 会話を再生するステート。Plays the chosen topics one after another, each topic's commands in order
    /// (a parallel command is not waited for until the topic ends), and finishes when no topic is left.
    /// The talk view and the day's objects come from SetupTalk's registrations.
    /// </summary>
    internal sealed class ConversationControllerState : PausableStateBase, IConversationControllerState
    {
        /// <summary>Below menus, so an open choice or smartphone menu takes the keys first.</summary>
        private const int c_InputPriority = 5;

        private readonly TalkController m_TalkController;
        private readonly IControllableCharacterCollection m_CharacterCollection;
        /// <summary>
        /// Invoked by the smartphone key while a line or choice waits; when null the key does
        /// nothing.
        /// </summary>
        private readonly Action m_OpenSmartPhone;
        /// <summary>
        /// Each shown line is added here with its speaker name.
        /// </summary>
        private readonly IMessageLog m_MessageLog;
        /// <summary>
        /// Cancelled in Dispose; RunAsync and its waits check it to stop.
        /// </summary>
        private readonly CancellationTokenSource m_Cancellation = new CancellationTokenSource();
        private DayArgs m_DayArgs;
        private ITalkView m_View;
        /// <summary>
        /// True while a message or choice waits; ProcessInput ignores input otherwise.
        /// </summary>
        private bool m_isWaitingInput;
        /// <summary>
        /// Reset before each message and set by the decide key; the message loop polls it every
        /// frame.
        /// </summary>
        private bool m_isDecided;

        public ConversationControllerState(TalkController talkController, IControllableCharacterCollection characterCollection,
            Action openSmartPhone, IMessageLog messageLog)
        {
            m_TalkController = talkController;
            m_CharacterCollection = characterCollection;
            m_OpenSmartPhone = openSmartPhone;
            m_MessageLog = messageLog;
        }

        public ITalkController TalkController => m_TalkController;

        protected override void UpdateImpl(float deltaSeconds)
        {
            // Setup runs only on the first update; once m_View is set, later updates return at
            // once.
            if (m_View != null) { return; }
            m_DayArgs = ServiceLocator.Resolve<DayArgs>();
            m_View = ServiceLocator.Resolve<ITalkView>();
            // The handler is released with the state's Disposables.
            InputtableFactory.CreateInputtable(c_InputPriority, 0, ProcessInput).AddTo(Disposables).IsInputEnabled = true;
            // Not awaited; the end is reported through IsFinished.
            RunAsync(m_Cancellation.Token).Forget();
        }

        public override void Dispose()
        {
            // Cancelling stops RunAsync and its waits at their next check.
            m_Cancellation.Cancel();
            base.Dispose();
        }

        private async UniTask RunAsync(CancellationToken token)
        {
            // Fetched once; a topic id missing from it throws at the lookup below.
            var topics = TopicMasterDataUtil.GetTopicMasterDictionary();
            // PopNextTopic returns the next topic's condition, or null when none is left, which
            // ends the loop.
            for (var condition = m_TalkController.PopNextTopic(); condition != null && !token.IsCancellationRequested;
                 condition = m_TalkController.PopNextTopic())
            {
                var parallelTasks = new List<UniTask>();
                foreach (var command in topics[condition.TopicId].CommandList)
                {
                    // Started at once; a parallel command keeps running while the next ones start,
                    // and all are awaited at the topic's end.
                    var task = RunCommandAsync(command, token);
                    if (command.IsParallel) { parallelTasks.Add(task); }
                    else { await task; }
                    // Each command is followed by its own wait, even a parallel one.
                    await TimerFactory.WaitWithUnityTime(command.WaitSeconds, this, token);
                    if (token.IsCancellationRequested) { return; }
                }
                // The next topic starts only after this topic's parallel commands finish.
                await UniTask.WhenAll(parallelTasks);
            }
            // A cancelled run leaves the view shown and never sets IsFinished.
            if (token.IsCancellationRequested) { return; }
            m_View.Hide();
            IsFinished = true;
        }

        private async UniTask RunCommandAsync(ITalkCommand command, CancellationToken token)
        {
            // Null when the person is not present; move and disappear then skip, and appear
            // replaces it.
            var character = m_CharacterCollection.GetCharacterFromPersonIndex(command.PersonIndex);
            switch (command)
            {
                case IMessageCommand message:
                    {
                        var messageManager = ServiceLocator.Resolve<IMessageManager>();
                        // A negative person index gives no name; e.g. person 3 reads
                        // MID_TALK_NAME_3.
                        var name = command.PersonIndex < 0 ? "" : messageManager.Get($"MID_TALK_NAME_{command.PersonIndex}");
                        var text = messageManager.Get(message.MessageId);
                        m_View.ShowMessage(name, text);
                        m_MessageLog.Add(name, text);
                        // The voice plays only when the resolved player is the concrete
                        // SoundPlayer; any other ISoundPlayer skips it.
                        if (!string.IsNullOrEmpty(message.VoiceId))
                        {
                            (ServiceLocator.Resolve<ISoundPlayer>() as Sound.SoundPlayer)?.PlayVoice(message.VoiceId);
                        }
                        m_isDecided = false;
                        SetWaitingInput(true);
                        // Polls once per frame until the decide key or cancellation.
                        while (!m_isDecided && !token.IsCancellationRequested) { await UniTask.DelayFrame(1); }
                        // On cancel the key help and fast-forward are left as they are.
                        if (!token.IsCancellationRequested) { SetWaitingInput(false); }
                        break;
                    }
                case IChoiceCommand choice:
                    {
                        // Rows are the candidates' texts in list order, so the returned index
                        // picks the candidate whose flag is set.
                        var candidates = ChoiceMasterDataUtil.GetChoiceMasterDictionary()[choice.ChoiceId].CandidateList;
                        SetWaitingInput(true);
                        var index = await m_View.ChooseAsync(candidates.Select(candidate => candidate.Text).ToArray(), token);
                        // A negative index sets no flag.
                        if (index < 0) { break; }
                        SetWaitingInput(false);
                        m_TalkController.SetGeneralFlag(candidates[index].FlagIndex);
                        break;
                    }
                case IAppearCommand appear:
                    // The character is created from its master by person index and then moved to
                    // its chair.
                    character = await m_CharacterCollection.PopCharacterAsync(FakeDataFactory.GetCharacterMaster(command.PersonIndex));
                    await character.MovePosition(CharacterPositionFactory.CreateChairPosition(appear.ChairIndex));
                    break;
                // The when guards skip move and disappear when the person is not present.
                case IMoveCommand move when character != null:
                    await character.MovePosition(CharacterPositionFactory.CreatePosition(move.PositionId));
                    break;
                case IDisappearCommand _ when character != null:
                    m_CharacterCollection.RemoveCharacter(character);
                    break;
                case IFadeInCommand fadeIn:
                    // Fade in goes to alpha 0 and then deactivates the fader; fade out to alpha 1
                    // leaves it active.
                    await FadeAsync(0f, fadeIn.DurationSeconds, token);
                    m_DayArgs.GlobalFaderTweener.gameObject.SetActive(false);
                    break;
                case IFadeOutCommand fadeOut:
                    await FadeAsync(1f, fadeOut.DurationSeconds, token);
                    break;
                case ISeCommand se:
                    ServiceLocator.Resolve<ISoundPlayer>().PlaySe(se.SeId);
                    break;
                case IPlayBgmCommand bgm:
                    ServiceLocator.Resolve<ISoundPlayer>().PlayBgm(bgm.BgmAddress);
                    break;
                case IWaitCommand wait:
                    // Passes this state to the timer, as the per-command wait does.
                    await TimerFactory.WaitWithUnityTime(wait.CommandWaitSeconds, this, token);
                    break;
                case IShowImageCommand showImage:
                    m_View.ShowImage(showImage.ImageAddress);
                    break;
                case IStartImageCommand startImage:
                    m_View.ShowImage(startImage.ImageAddress);
                    break;
                case IFinishImageCommand _:
                    m_View.HideImage();
                    break;
                case IChangeCameraFovCommand fov:
                    await ServiceLocator.Resolve<ICamera>().ChangeFov(fov.TargetFov, fov.TransitionDuration);
                    break;
                case IDisposeBoardGamePropCommand _:
                    // Removes the board game's card and chip props from the day's prop collection.
                    m_DayArgs.PropCollection.DisposeProp("CardCollection");
                    m_DayArgs.PropCollection.DisposeProp("ChipCollection");
                    break;
            }
        }

        private UniTask FadeAsync(float alpha, float durationSeconds, CancellationToken token)
        {
            // The fader is activated before each transition, since a fade in deactivates it
            // afterwards.
            m_DayArgs.GlobalFaderTweener.gameObject.SetActive(true);
            return m_DayArgs.GlobalFaderTweener.StartTransition(alpha, durationSeconds, 0f, true, token);
        }

        /// <summary>While waiting: the smartphone key help shows and fast-forward is enabled.</summary>
        private void SetWaitingInput(bool isWaiting)
        {
            m_isWaitingInput = isWaiting;
            m_DayArgs.SmartPhoneKeyHelpView.SetActive(isWaiting);
            m_DayArgs.FastForwardEnablable.SetEnabled(isWaiting);
        }

        private bool ProcessInput(IDeviceInput input, double deltaSeconds, double unscaledDeltaSeconds)
        {
            // Returning false lets the input pass on; nothing is taken while no line or choice
            // waits or while paused.
            if (!m_isWaitingInput || IsPausing.Value) { return false; }
            // Key 9 opens the smartphone and is consumed.
            if (input.IsKeyTriggered(9))
            {
                m_OpenSmartPhone?.Invoke();
                return true;
            }
            // Key 4 decides the waiting message; other keys pass through.
            if (!input.IsKeyTriggered(4)) { return false; }
            m_isDecided = true;
            return true;
        }
    }
}
