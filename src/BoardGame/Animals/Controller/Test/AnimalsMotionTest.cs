/*
 * Builds a scene for testing board-game card motions. Initialization registers a prop collection,
 * instantiates the card collection prop and pops a master character at the first counter. It then
 * sets the character's idle state, moves the camera to the partner-turn state and initializes the
 * situation view. Each public action hides the extra cameras, recreates a fixed number of cards,
 * reads indices from input fields and plays one animation through RunAnimation. The actions use
 * fields filled during initialization, so they need it to have completed. Stub card and
 * leader-skill data types follow the starter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Graphics.Camera;
using HeavisideCreations.Graphics.Locator;
using Fensalix.BoardGame.Animals.Model;
using Fensalix.BoardGame.Animals.View;
using Fensalix.Character;
using Fensalix.Day;
using Fensalix.Prop;
using Fensalix.Scene;
using Cysharp.Threading.Tasks;
using UniRx;
using HeavisideCreations.Graphics;

namespace Fensalix.BoardGame.Animals.Controller.Test
{
    /// <summary>
    /// The starter class of the scene for the test of the animals board game motions.
    /// </summary>
    [DefaultExecutionOrder(-2)]
    sealed class AnimalsMotionTest : SceneStarter
    {
        /// <summary>
        /// The IControllableCharacterCollection component is read from this object at
        /// initialization. Its ICardAnimatorCollection component is also handed to the situation
        /// view.
        /// </summary>
        [SerializeField]
        private GameObject m_CharacterCollectionObject;
        private IControllableCharacterCollection m_CharacterCollection;

        /// <summary>
        /// Holds the ISituationView component; every card action plays its animation through that
        /// view's SituationCardView.
        /// </summary>
        [SerializeField]
        private GameObject m_SituationViewObject;
        private ISituationView m_SituationView;
        /// <summary>
        /// Supplies the hand locators that ChangeCard, BlankShift and StockHand bind their first
        /// four cards to.
        /// </summary>
        [SerializeField]
        private HumanLocatorController m_MasterLocatorController;
        [SerializeField]
        private Transform m_CardViewParent;
        private ICharacter m_Master;

        /// <summary>
        /// Taken from the instantiated CardCollection prop; RefreshCardViews clears and refills it
        /// on each action.
        /// </summary>
        private ICardCollection m_CardCollection;

        [SerializeField]
        private GameObject m_MainCameraObject;
        [SerializeField]
        private Camera[] m_AddCameraList;
        /// <summary>
        /// RunAnimation hides this while an animation plays and shows it again afterwards.
        /// </summary>
        [SerializeField]
        private GameObject m_DebugConsoleParent;
        /// <summary>
        /// Each pair of input fields holds the indices one action passes to its card animator, read
        /// as integers when the action starts.
        /// </summary>
        [SerializeField]
        private InputField m_MakeHandFieldIndex;
        [SerializeField]
        private InputField m_MakeHandHandIndex;
        [SerializeField]
        private InputField m_ChangeCardHandIndex;
        [SerializeField]
        private InputField m_ChangeCardFieldIndex;
        [SerializeField]
        private InputField m_BlankShiftFromIndex;
        [SerializeField]
        private InputField m_BlankShiftToIndex;

        /// <summary>
        /// One locator binder per card created by the latest RefreshCardViews call, indexed by card
        /// index.
        /// </summary>
        private ILocatorBinder[] m_Cards;
        public override IEnumerable<string> AdditiveScene => new[] { "Cafe" };



        #region Debug
        /// <summary>
        /// A negative index turns on only the main camera object. An index of zero or more turns
        /// off the main camera and every extra camera except that one. Example: index 1 with three
        /// extra cameras leaves only m_AddCameraList[1] active. An index past the end of the array
        /// leaves every camera inactive.
        /// </summary>
        public void SetAddCameraActive(int index)
        {
            m_MainCameraObject.SetActive(index < 0);

            for(int i=0; i < m_AddCameraList.Length; i++)
            {
                m_AddCameraList[i].gameObject.SetActive(i == index);
            }
        }

        /// <summary>
        /// Discards all existing cards, then creates cardCount new ones and keeps one locator
        /// binder per card. Card i gets type i modulo c_TypeCount; with a type count of 3, cards 0
        /// to 4 get types 0, 1, 2, 0, 1.
        /// </summary>
        private void RefreshCardViews(int cardCount)
        {
            m_CardCollection.Clear();
            m_Cards = new ILocatorBinder[cardCount];
            for (var i = 0; i < cardCount; i++) 
            { 
                var card = m_CardCollection.CreateCard(i, i % AnimalsSituation.c_TypeCount);
                m_Cards[i] = card.LocatorBinders[""];
            }
        }

        /// <summary>
        /// 表示用テキストをintとして返す
        /// </summary>
        private int IntParseFromInputField(InputField inputField)
        {
            // Empty text is written back as "0" so the field shows the value returned. Any other
            // text goes to int.Parse, which throws on text that is not an integer.
            if (inputField.text == "")
            {
                inputField.text = "0";
                return 0;
            }
            return int.Parse(inputField.text);
        }

        /// <summary>
        /// 表示用テキストをfloatとして返す
        /// </summary>
        private float FloatParseFromInputField(InputField inputField)
        {
            // Same empty-text handling as the integer version, with the text parsed as a float.
            if (inputField.text == "")
            {
                inputField.text = "0";
                return 0f;
            }
            return float.Parse(inputField.text);
        }
        #endregion



        /// <summary>
        /// After each await, a cancelled token ends setup before progress is reported, so progress
        /// reaches 1 only when every step has completed.
        /// </summary>
        protected override async UniTask InitializeSceneImpl(CancellationToken cancellationToken, IProgress<float> progress)
        {
            // キャラクターの生成を行う
            m_CharacterCollection = m_CharacterCollectionObject.GetComponent<IControllableCharacterCollection>();
            // View側の初期化処理
            m_SituationView = m_SituationViewObject.GetComponent<ISituationView>();

            var assetLoader = HeavisideCreations.ServiceLocator.Resolve<IAssetLoader>();

            var propCollection = PropCollectionFactory.CreatePropCollection();
            // AddTo ties the service registration's disposable to this component, so the
            // registration ends with it.
            HeavisideCreations.ServiceLocator.Register<IPropCollection>(propCollection).AddTo(this);

            // The load runs with CancellationToken.None so it always finishes. The scene token is
            // checked afterwards, and on cancellation the handle is disposed rather than
            // registered.
            var handle = await assetLoader.InstantiateAsync("Prop/BoardGame/CardCollection", null, false, CancellationToken.None);
            if (cancellationToken.IsCancellationRequested) { handle.Dispose(); return; }
            propCollection.RegisterProp("CardCollection", handle);
            m_CardCollection = handle.Asset.GetComponent<ICardCollection>();

            // Pops the master character built from fake master data 0.
            m_Master = await m_CharacterCollection.PopCharacterAsync(Character.Test.FakeDataFactory.GetCharacterMaster(0));
            if (cancellationToken.IsCancellationRequested) return;

            await m_Master.MovePosition(CharacterPositionFactory.CreateClerkPosition(ClerkPosition.Counter1), 0f, 0f);
            if (cancellationToken.IsCancellationRequested) return;

            // 待機モーションを再生する
            m_Master.Animator.SetInteger("IdleState", 2);
            await CameraUtil.ChangeCameraState(ServiceLocator.Resolve<ICamera>(), CameraUtil.BoardGameSituation.PartnerTurn, 0f, Vector3.zero);
            if (cancellationToken.IsCancellationRequested) return;

            // Counter1 matches the position the master was moved to; the card animator collection
            // comes from the same object as the character collection.
            m_SituationView.InitializeView(ClerkPosition.Counter1, m_CharacterCollectionObject.GetComponent<ICardAnimatorCollection>(), null);

            // Starts with only the main camera active.
            SetAddCameraActive(-1);

            progress.Report(1f);
        }

        /// <summary>
        /// Hides the debug console, then runs task without awaiting it, tied to this component's
        /// destroy token. The console is shown again only when task returns and the token is not
        /// cancelled. If the component is destroyed mid-animation, or task throws, the console
        /// stays hidden.
        /// </summary>
        private void RunAnimation(Func<CancellationToken, UniTask> task)
        {
            m_DebugConsoleParent.SetActive(false);
            UniTask.Void(async (token) =>
            {
                await task(token);
                if (token.IsCancellationRequested) return;
                m_DebugConsoleParent.SetActive(true);
            }, this.CancellationTokenOnDestroy);
        }

        /// <summary>
        /// Plays the GameStart animation of card animator 0 with a single fresh card.
        /// </summary>
        public void GameStart()
        {
            SetAddCameraActive(-1);
            RefreshCardViews(1);
            RunAnimation((token) =>
            m_SituationView.SituationCardView.GetCardAnimator_Old(0).PlayAnimation("GameStart", null, token));
        }
        /// <summary>
        /// Moves the one fresh card from the deck to the field, passing isOpen through along with
        /// the deal blend parameters for 0, 0.
        /// </summary>
        public void DealCard(bool isOpen)
        {
            SetAddCameraActive(-1);
            RefreshCardViews(1);
            RunAnimation((token) => m_SituationView.SituationCardView.GetCardAnimator_Old(0).DeckToField(m_Cards[0], CardAnimationTaskUtil.GetDealBlendParam(0, 0), isOpen, token));
        }
        /// <summary>
        /// Animates the single card into the hand with an empty list of other hand cards. handIndex
        /// is passed for both of the last two index arguments.
        /// </summary>
        public void MakeHand()
        {
            SetAddCameraActive(-1);
            RefreshCardViews(1);
            var fieldIndex = IntParseFromInputField(m_MakeHandFieldIndex);
            var handIndex = IntParseFromInputField(m_MakeHandHandIndex);
            RunAnimation((token) => m_SituationView.SituationCardView.GetCardAnimator(0).MakeHand(m_Cards[0], new ILocatorBinder[0], fieldIndex, handIndex, handIndex, token));
        }
        /// <summary>
        /// Creates five cards: cards 0 to 3 are bound to hand locators and card 4 is left unbound
        /// as the incoming card. handIndex picks the outgoing card from m_Cards, so it must lie in
        /// 0 to 4 or the array access throws.
        /// </summary>
        public void ChangeCard()
        {
            SetAddCameraActive(-1);
            RefreshCardViews(5);
            for(var i=0; i<4; i++)
            {
                // Card i goes to hand slot 3 - i, so the order is reversed: card 0 sits in slot 3
                // and card 3 in slot 0.
                m_Cards[i].Bind(m_MasterLocatorController.GetHandLocator(3-i, false));
            }
            var handIndex = IntParseFromInputField(m_ChangeCardHandIndex);
            var fieldIndex = IntParseFromInputField(m_ChangeCardFieldIndex);
            RunAnimation((token) => m_SituationView.SituationCardView.GetCardAnimator(0).ChangeCard(m_Cards[handIndex], m_Cards[4],new ILocatorBinder[0],handIndex,fieldIndex,handIndex, token));
        }
        /// <summary>
        /// Uses the same five-card setup as ChangeCard but also passes the four hand cards as the
        /// hand list. fromIndex picks the outgoing card and is passed as the first index, 0 as the
        /// second and toIndex as the third.
        /// </summary>
        public void BlankShift()
        {
            SetAddCameraActive(-1);
            RefreshCardViews(5);
            ILocatorBinder[] handList = new ILocatorBinder[4];
            for (var i = 0; i < 4; i++)
            {
                m_Cards[i].Bind(m_MasterLocatorController.GetHandLocator(3 - i, false));
                handList[i] = m_Cards[i];
            }
            var fromIndex = IntParseFromInputField(m_BlankShiftFromIndex);
            var toIndex = IntParseFromInputField(m_BlankShiftToIndex);
            RunAnimation((token) => m_SituationView.SituationCardView.GetCardAnimator(0).ChangeCard(m_Cards[fromIndex], m_Cards[4], handList, fromIndex, 0, toIndex, token));
        }
        /// <summary>
        /// Uses four cards, all bound to hand slots in reverse order as in ChangeCard.
        /// </summary>
        public void StockHand()
        {
            SetAddCameraActive(-1);
            RefreshCardViews(4);
            ILocatorBinder[] handList = new ILocatorBinder[4];
            for (var i = 0; i < 4; i++)
            {
                m_Cards[i].Bind(m_MasterLocatorController.GetHandLocator(3 - i, false));
                handList[i] = m_Cards[i];
            }
            // After ToLookup, key 0 holds (0, card 0) and (1, card 1), key 1 holds (0, card 2),
            // and key 2 holds (0, card 3).
            var cardViewList = new KeyValuePair<int, (int, ILocatorBinder)>[] {
                new KeyValuePair<int, (int, ILocatorBinder)>(0, (0, m_Cards[0])), new KeyValuePair<int, (int, ILocatorBinder)>(0, (1, m_Cards[1])),
                new KeyValuePair<int, (int, ILocatorBinder)>(1, (0, m_Cards[2])),
                new KeyValuePair<int, (int, ILocatorBinder)>(2, (0, m_Cards[3])) };
            // The card animation is started and not awaited; the task returned is the master's
            // HandToStock animation. The debug console therefore reappears when the character
            // animation ends, whether or not the card animation has finished.
            RunAnimation((token) => { 
                m_SituationView.SituationCardView.PlayHandToStockAnimation(0,(cardViewList).ToLookup(pair => pair.Key, pair => pair.Value), token).Forget();
                return m_Master.Animator.PlayAnimation("HandToStock", null, token); 
            }) ;
        }
    }

    /// <summary>
    /// A fixed card model whose index and type are set at construction; the type is wrapped in a
    /// private master object.
    /// </summary>
    internal class CardModelStub : ICardModel
    {
        public int Index { get; }
        public ICardModelMaster Master { get; }

        public CardModelStub(int index, int type)
        {
            Index = index;
            Master = new CardMasterData() { Type = type };
        }

        private class CardMasterData : ICardModelMaster
        {
            public int Type { get; set; }
        }
    }

    /// <summary>
    /// Holds five leader-skill stubs: four score modifiers for card types 0 to 3 and one extra-turn
    /// skill, with indices 0 to 4.
    /// </summary>
    public class FakeLeaderSkillData
    {
        private readonly LeaderSkillMasterDataStub[] m_Masters;

        private readonly Dictionary<ILeaderSkillMaster, LeaderSkillMasterDataStub> m_MastersDictionary;

        /// <summary>
        /// Each read shuffles the five stubs by fresh random Guid keys and takes three. Repeated
        /// reads can therefore return different sets in a different order.
        /// </summary>
        public IReadOnlyList<ILeaderSkillMaster> SelectableLeaderSkills
            => m_Masters.OrderBy(_ => System.Guid.NewGuid()).Take(3).ToArray();

        /// <summary>
        /// Maps a skill master back to its stub, used as the view model. A master not created here
        /// throws KeyNotFoundException.
        /// </summary>
        public System.Func<ILeaderSkillMaster, HeavisideCreations.Sts.IViewModel> GetViewModel
            => master => m_MastersDictionary[master];

        public FakeLeaderSkillData()
        {
            m_Masters = new LeaderSkillMasterDataStub[]
            {
                new ScoreModifierLeaderSkillStub(0)
                {
                    Index = 0,
                },

                new ScoreModifierLeaderSkillStub(1)
                {
                    Index = 1,
                },

                new ScoreModifierLeaderSkillStub(2)
                {
                    Index = 2,
                },

                new ScoreModifierLeaderSkillStub(3)
                {
                    Index = 3,
                },

                new ExtraTurnLeaderSkill()
                {
                    Index = 4,
                },
            };

            // The key is the stub itself cast to the interface, so each entry maps a stub to
            // itself.
            m_MastersDictionary = this.m_Masters.ToDictionary(master => (ILeaderSkillMaster) master, master => master);
        }
    }

    /// <summary>
    /// Name and Description are looked up in the message manager on every read, using keys built
    /// from Index. ViewPrefab is fetched from the asset cache by Index.
    /// </summary>
    public abstract class LeaderSkillMasterDataStub : ILeaderSkillMaster, HeavisideCreations.Sts.IViewModel
    {
        private Dictionary<string, object> m_ViewModelArgs;

        public int Index { get; set; }
        public string Name => HeavisideCreations.ServiceLocator.Resolve<HeavisideCreations.Message.IMessageManager>().Get($"MID_BOARDGAME_ANIMALS_LEADERSKILL_{this.Index}_NAME");
        public string Description => HeavisideCreations.ServiceLocator.Resolve<HeavisideCreations.Message.IMessageManager>().Get($"MID_BOARDGAME_ANIMALS_LEADERSKILL_{this.Index}_DESCRIPTION");
        public UnityEngine.GameObject ViewPrefab => HeavisideCreations.ServiceLocator.Resolve<Asset.IAssetCache>().AnimalsLeaderSkillPrefab.GetData(this.Index);

        public IReadOnlyDictionary<string, object> ExposeArgs()
        {
            // The arguments are built on the first call and cached, so later reads return the
            // values from that first call.
            return this.m_ViewModelArgs ??= new Dictionary<string, object>()
            {
                { nameof(ILeaderSkillMaster.Name), this.Name },
                { nameof(ILeaderSkillMaster.Description), this.Description },
                { nameof(ILeaderSkillMaster.ViewPrefab), this.ViewPrefab },
            };
        }
    }

    public class ScoreModifierLeaderSkillStub : LeaderSkillMasterDataStub, IScoreModifierLeaderSkill
    {
        private readonly int m_CardTypeIndex;

        public ScoreModifierLeaderSkillStub(int cardTypeIndex)
        {
            m_CardTypeIndex = cardTypeIndex;
        }

        /// <summary>
        /// Only the card type given at construction is doubled. A stub built with 2 returns 2 for
        /// type 2 and 1 for every other type.
        /// </summary>
        public float GetCardScoreMultiplier(int cardTypeIndex) => cardTypeIndex == m_CardTypeIndex ? 2f : 1f;
    }

    /// <summary>
    /// Adds nothing beyond the base data; it exists to implement IExtraTurnLeaderSkill.
    /// </summary>
    public class ExtraTurnLeaderSkill : LeaderSkillMasterDataStub, IExtraTurnLeaderSkill
    {
    }
}
