/*
 * Scene start-up hooks. The generic SceneStarter<T> fills in the game initialization, asset
 * preload and teardown hooks of SceneStarterBase<T>. The non-generic SceneStarter fixes the
 * argument type to an empty class, so scenes that take no arguments override parameterless
 * versions instead. Preloading merges the resident-data preloader with a per-scene one from
 * CreatePreloader and turns the loaded-asset count into a 0–1 progress value. Destroying the
 * starter finalizes ResidentDataManager.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Core;
using HeavisideCreations.Core.Asset;
using HeavisideCreations.Message;
using HeavisideCreations.Scene;
using HeavisideCreations.Sound;
using HeavisideCreations.Time;
using UnityEngine;
using UnityEngine.SceneManagement;
using Fensalix.Asset;
using Fensalix.Message;
using Fensalix.Option;
using Fensalix.SmartPhone;
using Fensalix.Sound;
using Fensalix.UI;

namespace Fensalix.Scene
{
    /// <summary>
    /// シーンの初期化クラス
    /// シーンを起動するときはまずScene.Mainと対のStarterも同時に起動するようになっているイメージ
    /// </summary>
    public class SceneStarter : SceneStarter<SceneStarter.EmptyClass>
    {
        /// <summary>なにも持ってないよ</summary>
        public class EmptyClass { }

        /// <summary>
        /// 初期化時に必要な情報が揃ってから呼ばれる
        /// </summary>
        protected sealed override void OnInitializing(EmptyClass args)
        {
            // The args-taking override is sealed, so subclasses hook in by overriding the
            // parameterless OnInitializing; EmptyClass carries nothing worth passing on.
            OnInitializing();
        }

        /// <summary>
        /// 初期化時の簡易オーバーライド
        /// </summary>
        protected virtual void OnInitializing() { }

        /// <summary>
        /// シーンの初期化処理
        /// </summary>
        protected sealed override UniTask InitializeSceneImpl(EmptyClass args, CancellationToken cancellationToken, IProgress<float> progress)
        {
            // Forwards to the parameterless overload, dropping the empty argument but keeping the
            // token and the progress sink.
            return InitializeSceneImpl(cancellationToken, progress);
        }

        /// <summary>
        /// Subclasses override this to do their own scene setup and report their own progress.
        /// </summary>
        protected virtual UniTask InitializeSceneImpl(CancellationToken cancellationToken, IProgress<float> progress)
        {
            // The default has no work to do, so it reports full progress at once; an override that
            // doesn't call base gets no such report.
            progress.Report(1);
            return UniTask.CompletedTask;
        }
    }

    /// <summary>
    /// シーンの初期化クラス
    /// シーンを起動するときはまずScene.Mainと対のStarterも同時に起動するようになっているイメージ
    /// </summary>
    public abstract class SceneStarter<T> : SceneStarterBase<T> where T : class
    {
        /// <summary>
        /// ゲームの最初に行う処理
        /// </summary>
        protected override void InitializeGame()
        {
            GameInitializer.Initialize();
        }

        /// <summary>
        /// アセットのプリロード処理
        /// </summary>
        protected override async UniTask PreloadAsync(CancellationToken cancellationToken, IProgress<float> progress)
        {
            // Resident data and the scene's own assets are gathered into one preloader, so a
            // single progress stream covers both.
            var residentDataPreloader = ResidentDataManager.Preloader;
            var templatePreloader = this.CreatePreloader();
            // 両方のアセットローダーを使う
            var preloader = AssetLoaderFactory.CompositePreloader(
                residentDataPreloader,
                templatePreloader
            );

            // プリロードするアセットがない場合進捗を1にして終了
            if (preloader.PreloadAssetCount == 0) { progress.Report(1); return; }

            // アセットロードを使って、全て読み込み終わってから終了
            var assetCount = preloader.PreloadAssetCount;
            // The count is read before the await and the empty case returned early, so there is no
            // division by zero. Each int the loader reports is divided by that count; for example,
            // 3 of 12 assets gives 0.25.
            await preloader.PreloadAssetAsync(
                ServiceLocator.Resolve<IAssetLoader>(),
                Cysharp.Threading.Tasks.Progress.Create<int>(x => progress.Report((float)x / assetCount))
            );
        }

        /// <summary>
        /// シーン固有のプリローダーを作成する
        /// </summary>
        protected virtual IAssetPreloader CreatePreloader()
        {
            // By default a scene adds no assets of its own, so only resident data is preloaded.
            return AssetLoaderFactory.CreateEmptyPreloader();
        }

        private void OnDestroy()
        {
            // Finalization runs when this starter component is destroyed, tying resident data's
            // lifetime to the scene's starter.
            ResidentDataManager.FinalizeEx();
        }
    }
}
