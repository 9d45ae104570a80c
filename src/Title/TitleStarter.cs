/*
 * Starter for the title scene. DefaultExecutionOrder(-2) runs its Unity callbacks ahead of
 * default-order scripts. On initialization it shows both logos fully opaque, waits two seconds,
 * builds and enters the title menu, plays the two logo transitions, starts the title BGM, and then
 * focuses the first item. Each await is bound to this object's destruction, and the method stops
 * early if that token fires.
 */
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Sound;
using HeavisideCreations.Time;
using HeavisideCreations.Tween;
using HeavisideCreations.UI.KeyHelp;
using UniRx;
using UnityEngine;
using Fensalix.Scene;
using Fensalix.UserData;

namespace Fensalix.Title
{
    /// <summary>
    /// タイトルシーンの初期化クラス
    /// </summary>
    [DefaultExecutionOrder(-2)]
    internal sealed class TitleStarter : SceneStarter
    {
        [SerializeField]
        private GameObject m_TitleMenuViewObject;
        [SerializeField]
        private GameObject m_KeyHelpListViewObject;
        [SerializeField]
        private Transform m_MenuParent;
        [SerializeField]
        private AlphaTweener m_TitleLogoFadeTweener;
        [SerializeField]
        private AlphaTweener m_TitleLogoTweener;

        protected override void OnInitializing()
        {
            TitleStartAsync().Forget();
        }

        private async UniTask TitleStartAsync()
        {
            var cancellationToken = CancellationTokenOnDestroy;
            // Both logos start fully opaque before the two-second wait.
            m_TitleLogoFadeTweener.SetAlpha(1);
            m_TitleLogoTweener.SetAlpha(1);
            // The wait uses Unity time and ends early if the object is destroyed.
            await TimerFactory.WaitWithUnityTime(2, cancellationToken: cancellationToken);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // タイトル
            TitleMenuPresenter presenter;
            {
                var userDataManager = ServiceLocator.Resolve<IUserDataManager>();
                // The presenter is tied to this component with AddTo, so it is disposed along with
                // it.
                presenter = new TitleMenuPresenter(
                    userDataManager,
                    m_TitleMenuViewObject.GetComponent<ITitleMenuView>(),
                    m_KeyHelpListViewObject.GetComponent<IKeyHelpListView>(),
                    m_MenuParent
                ).AddTo(this);
                // Entered with initial focus -1; the first item is focused only at the end of the
                // intro.
                await presenter.Enter(-1, true, null, CancellationTokenOnDestroy);
            }

            // The logo transition finishes before the fade transition starts.
            await m_TitleLogoTweener.StartTransition(0, 1, 0, cancellationToken: cancellationToken);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            await m_TitleLogoFadeTweener.StartTransition(0, 1, 0, cancellationToken: cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            {
                var soundPlayer = ServiceLocator.Resolve<ISoundPlayer>();
                // The title BGM starts with no fade duration, after both transitions.
                soundPlayer.PlayBgm("title", 0f);
            }
            // Focus moves to the first item only after the intro and the BGM have started.
            presenter.Focus(0);
        }
    }
}
