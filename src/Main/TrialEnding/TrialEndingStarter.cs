/*
 * Runs the scene shown after the trial ends. On initialization it takes the menu presenter from a
 * serialized object and fades the screen in from fully opaque. It then subscribes to the menu's
 * decision and opens the menu. A decision stops the BGM and loads the Title scene. If cancellation
 * is requested during the fade, initialization returns early, before any subscription, menu entry
 * or progress report.
 */
using System;
using System.Threading;
using UnityEngine;
using Cysharp.Threading.Tasks;
using UniRx;
using HeavisideCreations;
using HeavisideCreations.UI.Menu;
using HeavisideCreations.Sound;
using HeavisideCreations.Scene;
using HeavisideCreations.Tween;
using Fensalix.Scene;

namespace Fensalix.Main.TrialEnding
{
    /// <summary>
    /// アンケートシーンを管理するクラス
    /// </summary>
    [DefaultExecutionOrder(-2)]
    internal class TrialEndingStarter : SceneStarter
    {
        //-----------
        #region Field

        [SerializeField]
        private GameObject m_MenuPresenterObject;
        
        /// <summary>
        /// Fader whose alpha is forced to 1 and then transitioned toward 0 when the scene starts.
        /// </summary>
        [SerializeField]
        private AlphaTweener m_Fader;
        
        /// <summary>
        /// Resolved from m_MenuPresenterObject during initialization; it is null until
        /// InitializeSceneImpl has run.
        /// </summary>
        private IMenuPresenter m_MenuPresenter;
        
        #endregion
        
        //-----------
        #region Constant
        
        /// <summary>
        /// アンケートのURL
        /// </summary>
        private const string c_EnqueteUrl = "https://survey.example/forms/trial-enquete/viewform";
        
        /// <summary>
        /// シーン開始時のフェードイン属性
        /// </summary>
        private const float c_FadeInDuration = 1.0f;
        #endregion

        //-----------
        #region Protected method

        protected override async UniTask InitializeSceneImpl(CancellationToken cancellationToken, IProgress<float> progress)
        {
            // コンポーネントを取得
            m_MenuPresenter = m_MenuPresenterObject.GetComponent<IMenuPresenter>();

            // フェード開始
            m_Fader.SetAlpha(1f);
            // Awaits the transition toward alpha 0 over c_FadeInDuration, so the menu is wired up
            // only once the fade has finished or been cancelled.
            await m_Fader.StartTransition(0f, c_FadeInDuration, 0f, false, cancellationToken);
            if (cancellationToken.IsCancellationRequested)
            {
                // Returning here skips the subscription, the menu entry and the final progress
                // report.
                return;
            }

            // メニュー決定時に、タイトル画面に遷移する
            m_MenuPresenter.Decided.Subscribe(
                _ =>
                {
                    // AddTo(this) ties the subscription to this component's lifetime, so it is
                    // disposed with the component.
                    Finish();
                }).AddTo(this);
            
            // Entering the menu is not awaited, so progress is reported without waiting for the
            // menu to open.
            m_MenuPresenter.Enter(0, true).Forget();
            
            // Reports initialization as complete only on the non-cancelled path.
            progress.Report(1f);
        }
        
        #endregion

        #region Private method

        /// <summary>
        /// BGMを停止し、タイトル画面に遷移する
        /// </summary>
        private void Finish()
        {
            // The BGM stop is requested first. The scene change on the next line is not awaited,
            // so Finish returns immediately.
            ServiceLocator.Resolve<ISoundPlayer>().StopBgm(2f);
            // Title is loaded with a null second argument; any failure surfaces through Forget
            // rather than to this method.
            ServiceLocator.Resolve<ISceneManager>().ChangeSceneAsync("Title", null).Forget();
        }
        
        #endregion
    }
}
