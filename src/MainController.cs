using System;
using System.Collections.Generic;
using System.Threading;
using Fensalix.Asset;
using Fensalix.Bg;
using Fensalix.Character;
using Fensalix.Day;
using Fensalix.Message;
using Fensalix.Prop;
using Fensalix.Scene;
using Fensalix.Sound;
using Fensalix.SmartPhone;
using Fensalix.Talk.Model;
using Fensalix.Talk.View;
using Fensalix.UI.Instruction;
using Fensalix.UserData.Model;
using Fensalix.BoardGame.Animals.View;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Core.Asset;
using HeavisideCreations.Graphics.Camera;
using HeavisideCreations.Scene;
using HeavisideCreations.StateMachine;
using HeavisideCreations.Time;
using HeavisideCreations.Tween;
using HeavisideCreations.UI;
using UniRx;
using UnityEngine;
using ISound = HeavisideCreations.Sound.ISound;

namespace Fensalix
{
    [DefaultExecutionOrder(-2)]
    partial class MainController : SceneStarter<MainArgs>
    {
        [SerializeField] private GameObject m_CoffeeTasteDebugViewObject;
        [SerializeField] private GameObject m_CharacterCollectionObject;
        [SerializeField] private GameObject m_TalkViewObject;
        [SerializeField] private Transform m_BoardGameMenuParent;
        [SerializeField] private GameObject m_AnimalsSituationViewObject;
        [SerializeField] private GameObject m_CardAnimatorCollectionObject;
        [SerializeField] private AlphaTweener m_GlobalFaderTweener;
        [SerializeField] private GameObject m_InstructionViewObject;
        [SerializeField] private GameObject m_SmartPhoneKeyHelpViewObject;
        [SerializeField] private GameObject m_FastForwardControllerObject;
        [SerializeField] private Transform m_MenuParent;

        private IPausableClock m_Clock;
        private IDayState m_DayState;
        private DayArgs m_DayArgs;

        public override IEnumerable<string> AdditiveScene => new[] { "Cafe" };

        protected override void OnInitializing(MainArgs args)
        {
            m_Clock = ClockFactory.CreateUnityUpdateClock();
            m_Clock.AddTo(this);
        }

        protected override async UniTask InitializeSceneImpl(MainArgs args, CancellationToken cancellationToken,
                                                             IProgress<float> progress)
        {
            progress.Report(0.0f);
            IControllablePropCollection propCollection = await SetupPropAsync(cancellationToken);
            if (cancellationToken.IsCancellationRequested) { return; }

            IModifiableUserData userData = SetupUserData(args);

            m_DayArgs = new DayArgs
            {
                GlobalFaderTweener = m_GlobalFaderTweener,
                UserData = userData,
                CharacterCollection = m_CharacterCollectionObject.GetComponent<IControllableCharacterCollection>(),
                PropCollection = propCollection,
                MessageLog = MessageLogFactory.Create(),
                InstructionView = m_InstructionViewObject.GetComponent<IInstructionView>(),
                SmartPhoneKeyHelpView = m_SmartPhoneKeyHelpViewObject,

                OpenSmartPhoneCallback = OpenSmartPhone,
                FastForwardEnablable = m_FastForwardControllerObject.GetComponent<IEnablable>(),
                MenuParent = m_MenuParent,
                BoardGameMenuParent = m_BoardGameMenuParent,

                AnimalsSituationView = m_AnimalsSituationViewObject.GetComponent<ISituationView>(),
                CardAnimatorCollection = m_CharacterCollectionObject.GetComponent<ICardAnimatorCollection>()
            };

            SetupTalk(userData, m_DayArgs.MessageLog);
            m_Clock.Subscribe(m_DayArgs.CharacterCollection);
            m_Clock.Subscribe(m_DayArgs.PropCollection);
            m_Clock.Subscribe(ServiceLocator.Resolve<ICamera>());
            m_Clock.Subscribe(ServiceLocator.Resolve<IBgManager>());

#if FENSALIX_DEBUG
            m_CoffeeTasteDebugViewObject.SetActive(true);
            m_CharacterCollectionObject.SetActive(true);
            m_TalkViewObject.SetActive(true);
            m_AnimalsSituationViewObject.SetActive(true);
            m_CardAnimatorCollectionObject.SetActive(true);
#endif

            if (args.Mode == MainArgs.ModeType.Main || args.Mode == MainArgs.ModeType.Select)
            {
                if (args.Mode == MainArgs.ModeType.Select)
                {
                    m_DayArgs.UserData.ModifiablePresentDayPlayData.SetPreviousRecollection(48000, true, false);
                    m_DayArgs.UserData.ModifiablePresentDayPlayData.SetStartsWithPresentDay(false);
                }
                m_DayState = new GameCycleState(m_DayArgs, args.ComesFromTitle)
                             .AddTo(this);
                m_DayState.RunUntilFinish(m_Clock)
                          .SubscribeOnCompleted(() =>
                          {
                              ServiceLocator.Resolve<ISceneManager>()
                                            .ChangeSceneAsync("Title", null)
                                            .Forget();
                          })
                          .AddTo(this);
            }

            progress.Report(1.0f);
        }

        protected override IAssetPreloader CreatePreloader()
        {
            IControllableAssetPreloader preloader = AssetLoaderFactory.CreateAssetPreloader().AddTo(this);
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Prop/Coffee/Dripper"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Prop/Coffee/Mill"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Prop/Coffee/Kettle"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Prop/Coffee/Cup"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Prop/Coffee/Measure"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Prop/Coffee/Canister0"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Prop/Coffee/Canister1"));
            preloader.AddPreloadTask(PreloadTaskFactory.Create<GameObject>("Prop/Coffee/Canister2"));
            return preloader;
        }

        private async UniTask<IControllablePropCollection> SetupPropAsync(CancellationToken cancellationToken)
        {
            IAssetLoader assetLoader = ServiceLocator.Resolve<IAssetLoader>();
            // prop
            IControllablePropCollection propCollection = PropCollectionFactory.CreatePropCollection();
            ServiceLocator.Register<IPropCollection>(propCollection).AddTo(this);
            // カード
            IDisposableAsset<GameObject> cardCollection
                    = await assetLoader.InstantiateAsync("Prop/BoardGame/CardCollection");
            if (cancellationToken.IsCancellationRequested) { cardCollection.Dispose(); return propCollection; }
            propCollection.RegisterProp("CardCollection", cardCollection);
            // チップ
            IDisposableAsset<GameObject> chipCollection
                = await assetLoader.InstantiateAsync("Prop/BoardGame/ChipCollection");
            if (cancellationToken.IsCancellationRequested) { chipCollection.Dispose(); return propCollection; }
            propCollection.RegisterProp("ChipCollection", chipCollection);
            return propCollection;
        }

        private IModifiableUserData SetupUserData(MainArgs args)
        {
            if (args.UserData is null)
            {
                return new UserData.UserData(DateTime.Now);
            }
            return args.UserData;
        }

        private void OpenSmartPhone()
        {
            // スマートフォンメニューを開く
            SmartPhoneUtil.OpenSmartPhone(m_DayState.CreateSmartPhoneMenuArgs(), m_Clock);
        }
    }
}
