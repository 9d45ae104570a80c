/*
 * Runs a day's board-game segment as two steps: the async play of one Animals match, then a
 * conversation whose resulting flags replace the ones passed in. The match first builds a fresh
 * situation, places the camera and creates a card view for each deck card. It then optionally
 * shows the rules and a leader-skill choice, deals, and alternates turns. Player 0 chooses through
 * menus, while player 1's moves come from the situation itself. After the last round both hands
 * animate into stock, IsWin is set and the result text shows both scores. A cancel ends the play
 * early and leaves IsWin false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Fensalix.BoardGame.Animals.Model;
using Fensalix.BoardGame.Animals.View;
using Fensalix.Character;
using Fensalix.Talk.Controller;
using Fensalix.UI.Instruction;
using HeavisideCreations;
using HeavisideCreations.Graphics.Camera;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Message;
using HeavisideCreations.StateMachine;
using HeavisideCreations.Sts;
using HeavisideCreations.Time;
using HeavisideCreations.UI.KeyHelp;
using UnityEngine;

namespace Fensalix.Day
{
    /// <summary>
    /// ボードゲームのステート: a game of Animals against the customer (player 1 plays by its character type), then
    /// the board-game conversation. Null flags mean no flags yet.
    /// </summary>
    internal sealed class BoardGameState : StateMachineBase
    {
        /// <summary>
        /// The number of rule pages shown before play when the tutorial is on, read from the
        /// message keys _RULE_0 and _RULE_1.
        /// </summary>
        private const int c_RuleCount = 2;
        /// <summary>
        /// When the tutorial is on, player 0's first four turns each show one tutorial message
        /// before the choice is made.
        /// </summary>
        private const int c_TutorialStepCount = 4;
        /// <summary>
        /// Shown only in menus that can be cancelled.
        /// </summary>
        private static readonly IKeyHelpViewModel s_BackHelp = KeyHelpViewModelFactory.Create("MID_SYSTEM_BACK", new[] { 5 });

        private readonly DayArgs m_Args;
        private readonly int m_RecollectionId;
        private readonly int m_PersonIndex;
        private readonly int m_Player1CharacterType;
        private readonly bool m_isTutorialVisible;
        /// <summary>
        /// Decides IsWin from the finished situation, which is passed to it as an ISituationScore.
        /// </summary>
        private readonly Func<ISituationScore, bool> m_GetIsCleared;
        /// <summary>
        /// A null or empty list skips the leader-skill menu entirely.
        /// </summary>
        private readonly IReadOnlyList<ILeaderSkillMaster> m_SelectableLeaderSkills;
        /// <summary>
        /// Replaced at the start of each PlayAsync run, so no state carries over between games.
        /// </summary>
        private AnimalsSituation m_Situation;
        /// <summary>The card views' binders by card index (null without the card collection prop).</summary>
        private ILocatorBinder[] m_Cards;

        /// <summary>
        /// Holds the flags passed in until the conversation ends, then the flags the conversation
        /// leaves.
        /// </summary>
        public IReadOnlyDictionary<int, int> GeneralFlags { get; private set; }
        public IReadOnlyDictionary<int, int> TopicFlags { get; private set; }
        public bool IsWin { get; private set; }

        private ISituationView View => m_Args.AnimalsSituationView;
        private static IMessageManager Messages => ServiceLocator.Resolve<IMessageManager>();

        public BoardGameState(DayArgs args, int recollectionId, int personIndex, int player1CharacterType,
            bool isBoardGameTutorialVisible, Func<ISituationScore, bool> getIsCleared,
            IReadOnlyDictionary<int, int> generalFlags, IReadOnlyDictionary<int, int> topicFlags,
            IReadOnlyList<ILeaderSkillMaster> selectableLeaderSkills, Func<ILeaderSkillMaster, IViewModel> getLeaderSkillViewModel)
        {
            m_Args = args;
            m_RecollectionId = recollectionId;
            m_PersonIndex = personIndex;
            m_Player1CharacterType = player1CharacterType;
            m_isTutorialVisible = isBoardGameTutorialVisible;
            m_GetIsCleared = getIsCleared;
            GeneralFlags = generalFlags;
            TopicFlags = topicFlags;
            m_SelectableLeaderSkills = selectableLeaderSkills;
        }

        /// <summary>
        /// The conversation is created only after the play step has finished, and it receives the
        /// flags as they are at that moment.
        /// </summary>
        protected override IEnumerable<IState> GetStateEnumerable()
        {
            yield return new AsyncState(PlayAsync);

            var talkController = TalkControllerFactory.CreateConversationController(m_Args.CharacterCollection,
                TalkControllerFactory.CreateSituationConversationContext(TalkSituation.BoardGame, m_PersonIndex, m_RecollectionId),
                m_Args.OpenSmartPhoneCallback, m_Args.MessageLog, GeneralFlags, TopicFlags);
            yield return talkController;

            // The flags are copied back only after the conversation state has run.
            GeneralFlags = talkController.TalkController.GeneralFlags;
            TopicFlags = talkController.TalkController.TopicFlags;
        }

        private async UniTask PlayAsync(CancellationToken token)
        {
            m_Situation = new AnimalsSituation();
            // The camera is placed for the board game before anything is drawn. A cancel during
            // the camera move returns before any view is set up.
            await CameraUtil.ChangeCameraState(ServiceLocator.Resolve<ICamera>(), CameraUtil.BoardGameSituation.PartnerTurn, 0.5f, Vector3.zero);
            if (token.IsCancellationRequested) { return; }

            View.InitializeView(ClerkPosition.Counter1, m_Args.CardAnimatorCollection, null);
            // The null-conditional calls let the game run without this prop, in which case m_Cards
            // holds one null per deck card.
            var cardCollection = m_Args.PropCollection.GetProp<ICardCollection>("CardCollection");
            cardCollection?.Clear();
            // Holds one entry per deck card in deck order. Later lookups use card.Index as the
            // position in this array.
            m_Cards = m_Situation.Deck.Select(card => cardCollection?.CreateCard(card.Index, card.Master.Type).LocatorBinders[""]).ToArray();
            View.ShowSituation(m_Situation);

            // The loop stops at the first cancel and shows nothing when the tutorial is off.
            for (var i = 0; i < c_RuleCount && m_isTutorialVisible && !token.IsCancellationRequested; i++)
            {
                await ShowMessageAsync(Messages.Get($"MID_BOARDGAME_ANIMALS_RULE_{i}"), token);
            }
            if (m_SelectableLeaderSkills?.Count > 0 && !token.IsCancellationRequested)
            {
                View.ShowMessage(Messages.Get("MID_BOARDGAME_ANIMALS_LEADERSKILL_SELECT"));
                // The menu cannot be cancelled. A negative index still ends the play before any
                // card is dealt.
                var index = await ChooseAsync(m_SelectableLeaderSkills.Select(skill => $"{skill.Name}: {skill.Description}").ToArray(), false, token);
                if (index < 0) { return; }
                m_Situation.LeaderSkill = m_SelectableLeaderSkills[index];
            }

            View.ShowMessage("");
            await View.SituationCardView.GetCardAnimator_Old(0).PlayAnimation("GameStart", null, token);
            await RefillAsync(token);
            // Rounds run up to the larger of the two turn counts, and a player with fewer turns
            // sits out the remaining rounds. Example: counts of 5 and 4 give 5 rounds, and player
            // 1 skips round 4.
            var roundCount = Mathf.Max(m_Situation.GetTurnCount(0), m_Situation.GetTurnCount(1));
            for (var round = 0; round < roundCount; round++)
            {
                for (var player = 0; player < 2 && !token.IsCancellationRequested; player++)
                {
                    if (round < m_Situation.GetTurnCount(player)) { await PlayTurnAsync(player, round, token); }
                }
            }
            // Returning here skips the stock animation, IsWin and the result message.
            if (token.IsCancellationRequested) { return; }

            // 手札をストックへ
            await UniTask.WhenAll(Enumerable.Range(0, 2).Select(player => View.SituationCardView.PlayHandToStockAnimation(player,
                m_Situation.GetStock(player).SelectMany(stock => stock.Select((card, slot) => (stock.Key, (slot, m_Cards[card.Index]))))
                    .ToLookup(pair => pair.Key, pair => pair.Item2), token)));
            // IsWin comes from the injected check and is separate from the WIN, LOSE or DRAW text
            // below, which only compares the two scores.
            IsWin = m_GetIsCleared(m_Situation);
            var scores = m_Situation.PlayerScoreList;
            // Judged from player 0's side: WIN if its score beats player 1's, LOSE if the reverse
            // holds, DRAW otherwise. The message is then formatted with player 0's score followed
            // by player 1's.
            var result = scores[0].IsWin(scores[1]) ? "WIN" : scores[1].IsWin(scores[0]) ? "LOSE" : "DRAW";
            await ShowMessageAsync(string.Format(Messages.Get($"MID_BOARDGAME_ANIMALS_{result}"), scores[0].Score, scores[1].Score), token);
            View.Hide();
        }

        /// <summary>
        /// Plays one turn: obtains a move, applies it to the situation, then animates it. The hand
        /// views, the chosen field card and the CanTake result are all read before Play, because
        /// the animation needs the state from before the move.
        /// </summary>
        private async UniTask PlayTurnAsync(int player, int round, CancellationToken token)
        {
            (int FieldIndex, int HandIndex) move;
            if (player == 0)
            {
                // Tutorial text appears only on player 0's turns.
                if (m_isTutorialVisible && round < c_TutorialStepCount)
                {
                    await ShowMessageAsync(Messages.Get($"MID_BOARDGAME_ANIMALS_TUTORIAL_{round}"), token);
                }
                move = await ChooseMoveAsync(token);
            }
            else
            {
                View.ShowMessage(Messages.Get("MID_BOARDGAME_ANIMALS_TURN_CUSTOMER"));
                // A one-second pause so that the customer's turn can be seen.
                await TimerFactory.WaitWithUnityTime(1f, this, token);
                move = m_Situation.ChooseMove(player, m_Player1CharacterType);
            }
            // A FieldIndex of -1 means the hand is kept or the choice was cancelled, so nothing is
            // played and nothing is animated.
            if (token.IsCancellationRequested || move.FieldIndex < 0) { return; }

            var hand = m_Situation.GetHand(player).Select(card => m_Cards[card.Index]).ToArray();
            var inCard = m_Cards[m_Situation.Field[move.FieldIndex].Index];
            var cardAnimator = View.SituationCardView.GetCardAnimator(player);
            var isTaking = m_Situation.CanTake(player);
            m_Situation.Play(player, move);
            View.ShowSituation(m_Situation);
            // Taking a card moves it into the hand and then refills the field. Changing a card
            // swaps the given hand card with the field card in place.
            if (isTaking)
            {
                await cardAnimator.MakeHand(inCard, hand, move.FieldIndex, hand.Length, hand.Length, token);
                await RefillAsync(token);
            }
            else
            {
                await cardAnimator.ChangeCard(hand[move.HandIndex], inCard, hand, move.HandIndex, move.FieldIndex, move.HandIndex, token);
            }
        }

        /// <summary>A field card to take, or one to change and the hand card to give (or keeping the hand).</summary>
        private async UniTask<(int FieldIndex, int HandIndex)> ChooseMoveAsync(CancellationToken token)
        {
            // In take mode the menu lists only the field cards; in change mode a Keep entry is
            // appended after them.
            var canTake = m_Situation.CanTake(0);
            // This sequence is lazy, so the card names are read again each time the menu array is
            // built.
            var fieldNames = m_Situation.Field.Select(card => SituationView.GetCardName(Messages, card));
            while (!token.IsCancellationRequested)
            {
                View.ShowMessage(Messages.Get(canTake ? "MID_BOARDGAME_ANIMALS_TAKE" : "MID_BOARDGAME_ANIMALS_CHANGE"));
                var fieldIndex = await ChooseAsync((canTake ? fieldNames : fieldNames.Append(Messages.Get("MID_BOARDGAME_ANIMALS_KEEP"))).ToArray(), false, token);
                // In take mode the chosen index is returned as it is, with no hand card. In change
                // mode, a cancel or an index at or past c_FieldCount, such as Keep, gives (-1,
                // -1).
                if (canTake || fieldIndex < 0 || fieldIndex >= AnimalsSituation.c_FieldCount) { return (canTake ? fieldIndex : -1, -1); }

                View.ShowMessage(Messages.Get("MID_BOARDGAME_ANIMALS_GIVE"));
                // The hand menu can be cancelled. A cancel there loops back to the field menu
                // instead of ending the turn.
                var handIndex = await ChooseAsync(m_Situation.GetHand(0).Select(card => SituationView.GetCardName(Messages, card)).ToArray(), true, token);
                if (handIndex >= 0) { return (fieldIndex, handIndex); }
            }
            // Reached only after cancellation.
            return (-1, -1);
        }

        private async UniTask RefillAsync(CancellationToken token)
        {
            // Deals one animated card for each field slot that Refill reports, in that order, then
            // redraws the situation.
            foreach (var fieldIndex in m_Situation.Refill())
            {
                await View.SituationCardView.GetCardAnimator_Old(0).DeckToField(m_Cards[m_Situation.Field[fieldIndex].Index],
                    CardAnimationTaskUtil.GetDealBlendParam(0, fieldIndex), true, token);
            }
            View.ShowSituation(m_Situation);
        }

        private async UniTask ShowMessageAsync(string text, CancellationToken token)
        {
            // The decide-key help is visible only while the game waits for the player to confirm.
            View.ShowMessage(text);
            m_Args.InstructionView.Show(MenuKeyHelp.s_DecideHelp);
            await View.WaitDecideAsync(token);
            m_Args.InstructionView.Hide();
        }

        private async UniTask<int> ChooseAsync(string[] choices, bool isCancellable, CancellationToken token)
        {
            // The back-key help is listed only when the menu can be cancelled.
            m_Args.InstructionView.Show(isCancellable
                ? new[] { MenuKeyHelp.s_SelectHelp, MenuKeyHelp.s_DecideHelp, s_BackHelp }
                : new[] { MenuKeyHelp.s_SelectHelp, MenuKeyHelp.s_DecideHelp });
            var index = await View.ChooseAsync(choices, isCancellable, token);
            m_Args.InstructionView.Hide();
            return index;
        }
    }
}
