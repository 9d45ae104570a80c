/*
 * Shows the board as one formatted text and a message line, waits for the decide key, and shows
 * choice rows through the dialog manager. InitializeView has to run first: it stores the card
 * animator collection that the card-view methods forward to and clears both texts. Showing the
 * situation or a message activates this object, and Hide deactivates it. The same instance serves
 * as its own card view, so the card motions and the texts share one object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Fensalix.BoardGame.Animals.Model;
using Fensalix.Character;
using HeavisideCreations;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Input;
using HeavisideCreations.Message;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>
    /// 盤面の表示 (BoardGame/SituationView): the situation and a message as text, and the choice rows; its card
    /// view plays the motions on the players' card animators.
    /// </summary>
    internal sealed class SituationView : MonoBehaviourEx, ISituationView, ISituationCardView
    {
        /// <summary>
        /// Priority given to the input handler created while waiting for decide.
        /// </summary>
        private const int c_Priority = 10;

        [SerializeField] private Text m_SituationText;
        [SerializeField] private Text m_MessageText;
        /// <summary>選択肢1行の雛形 (非表示、MenuItemとText)</summary>
        [SerializeField] private GameObject m_ChoiceObject;

        private ICardAnimatorCollection m_CardAnimatorCollection;

        public ISituationCardView SituationCardView => this;

        public void InitializeView(ClerkPosition clerkPosition, ICardAnimatorCollection cardAnimatorCollection, IScoreView scoreView)
        {
            m_CardAnimatorCollection = cardAnimatorCollection;
            // Both texts stay empty until the first ShowSituation or ShowMessage.
            m_SituationText.text = m_MessageText.text = "";
        }

        public void ShowSituation(AnimalsSituation situation)
        {
            var messages = ServiceLocator.Resolve<IMessageManager>();
            // Joins card names with spaces; a null card shows as "-", e.g. an empty slot followed
            // by a card gives "- " plus that card's name.
            string Names(IEnumerable<ICardModel> cards) => string.Join(" ", cards.Select(card => GetCardName(messages, card)));
            var scores = situation.PlayerScoreList;
            // Format arguments: {0} field names, {1} player 0's hand names, {2} only the count of
            // player 1's hand, {3} and {4} the two scores.
            m_SituationText.text = string.Format(messages.Get("MID_BOARDGAME_ANIMALS_SITUATION"), Names(situation.Field),
                Names(situation.GetHand(0)), situation.GetHand(1).Count, scores[0].Score, scores[1].Score);
            gameObject.SetActive(true);
        }

        public static string GetCardName(IMessageManager messages, ICardModel card)
        {
            // The type picks the message, e.g. type 2 reads MID_BOARDGAME_ANIMALS_CARD_2.
            return card == null ? "-" : messages.Get($"MID_BOARDGAME_ANIMALS_CARD_{card.Master.Type}");
        }

        public void ShowMessage(string text)
        {
            m_MessageText.text = text;
            gameObject.SetActive(true);
        }

        public async UniTask WaitDecideAsync(CancellationToken cancellationToken)
        {
            var isDecided = false;
            // The handler ORs in each trigger of key 4, so one press stays recorded until the loop
            // reads it; the using block disposes the handler when the wait ends.
            using (var input = InputtableFactory.CreateInputtable(c_Priority, 0, (input, _, __) => isDecided |= input.IsKeyTriggered(4)))
            {
                input.IsInputEnabled = true;
                // Polls once per frame; a cancelled token ends the wait by returning, not by
                // throwing.
                while (!isDecided && !cancellationToken.IsCancellationRequested) { await UniTask.DelayFrame(1); }
            }
        }

        public UniTask<int> ChooseAsync(string[] choices, bool isCancellable, CancellationToken cancellationToken)
        {
            // The dialog manager builds the rows from the m_ChoiceObject template.
            return UI.Dialog.DialogManager.ChooseAsync(m_ChoiceObject, choices, isCancellable, cancellationToken);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Needs InitializeView first; before that m_CardAnimatorCollection is null.
        /// </summary>
        public ICardAnimatorOld GetCardAnimator_Old(int player) => m_CardAnimatorCollection.GetCardAnimator_Old(player);

        public ICardAnimator GetCardAnimator(int player) => m_CardAnimatorCollection.GetCardAnimator(player);

        public UniTask PlayHandToStockAnimation(int player, ILookup<int, (int, ILocatorBinder)> cards, CancellationToken cancellationToken)
        {
            return GetCardAnimator(player).HandToStock(cards, cancellationToken);
        }
    }
}
