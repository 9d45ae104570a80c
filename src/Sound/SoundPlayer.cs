/*
 * Unity component that plays BGM, sound effects and voice through the channel and volume machinery
 * of SoundPlayerBase, and registers itself as both ISoundPlayer and IMenuSoundPlayer. Sound
 * effects come from AudioSources under a parent object, keyed by GameObject name. BGM clips are
 * loaded asynchronously by address; one cancellation source in a field lets a newer request cancel
 * an older load still in flight, and the playing clip's asset is held until the next clip replaces
 * it. Voice clips come from a lazily resolved asset cache.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Sound;
using UniRx;
using UnityEngine;
using IAssetCache = Fensalix.Asset.IAssetCache;

namespace Fensalix.Sound
{
    /// <summary>
    /// サウンドプレイヤー
    /// </summary>
    public class SoundPlayer : SoundPlayerBase, ISoundPlayer, IMenuSoundPlayer
    {
        /// <summary>
        /// Channel indices handed to the base class as ints; BGM and voice play clips on these
        /// channels.
        /// </summary>
        private enum ChannelList
        {
            Bgm,
            NormalSE,
            Voice,
        }

        /// <summary>
        /// The first three entries are the channel volumes, of which a user can configure the first
        /// two (ConfigurableVolumeControllerCount is 2); the fader entries come after them.
        /// </summary>
        public enum VolumeParameterList
        {
            Bgm,
            Se,
            Voice,

            /// <summary>
            /// Passed as the fader parameter of play and stop calls: BgmFader for BGM changes and
            /// stops, SeFader for sound effects.
            /// </summary>
            BgmFader,
            SeFader,
        }

        /// <summary>
        /// Every AudioSource under this object, at any depth, is collected in Awake and stored
        /// under its GameObject's name.
        /// </summary>
        [SerializeField]
        private GameObject m_SeSourceParent;

        /// <summary>
        /// Resolved on first voice playback rather than in Awake.
        /// </summary>
        private IAssetCache m_AssetCache;

        /// <summary>再生中のBGMクリップ</summary>
        private IDisposableAsset<AudioClip> m_BgmAsset;

        /// <summary>ロード中のBGM</summary>
        private CancellationTokenSource m_LoadBgmCancellationTokenSource;


        /// <inheritdoc/>
        protected override int ConfigurableVolumeControllerCount => 2;

        protected override void Awake()
        {
            // The base Awake runs first, then the source collection is replaced with the sources
            // found here.
            base.Awake();

            // Child以下の Source を　m_AudioSources に　Add
            m_AudioSources = new();
            var childSources = m_SeSourceParent.GetComponentsInChildren<AudioSource>();
            foreach (var source in childSources)
            {
                m_AudioSources.Add(source.gameObject.name, source);
            }

            // AddTo(this) ties each registration to this component, so it is undone when the
            // component is destroyed.
            ServiceLocator.Register<ISoundPlayer>(this).AddTo(this);
            ServiceLocator.Register<IMenuSoundPlayer>(this).AddTo(this);
        }

        /// <summary>
        /// BGM再生
        /// </summary>
        /// <param name="address">音源のアドレス</param>
        /// <param name="changeFadeOutDuration"></param>
        public void PlayBgm(string address, float changeFadeOutDuration)
        {
            // 再生中のロードを中断する
            if (m_LoadBgmCancellationTokenSource != null)
            {
                // Only a load still in flight is cancelled; the current BGM keeps playing until
                // the new clip is ready.
                m_LoadBgmCancellationTokenSource.Cancel();
            }

            // Fire-and-forget: the caller returns before the clip has loaded.
            PlayBgmImpl(address, changeFadeOutDuration).Forget();
        }

        /// <summary>
        /// BGM再生処理
        /// </summary>
        private async UniTask PlayBgmImpl(string address, float changeFadeOutDuration)
        {
            // ロード中キャンセレーショントークン作成
            var cancellationTokenSource = new CancellationTokenSource();
            // Stored before the first await so that a PlayBgm call made during the load can cancel
            // this request.
            m_LoadBgmCancellationTokenSource = cancellationTokenSource;
            // The linked token fires on either this object's destruction or a newer request, and
            // `using` disposes the linked source when the method ends.
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(CancellationTokenOnDestroy, cancellationTokenSource.Token);

            // アセットロード
            IDisposableAsset<AudioClip> asset;
            try
            {
                // A thrown load, including one thrown by cancellation, lands in the catch, so no
                // clip is played for it.
                asset = await ServiceLocator.Resolve<IAssetLoader>().LoadAssetAsync<AudioClip>(address, cts.Token);
            }
            catch (Exception)
            {
                // A failed or cancelled load clears the field only while it is still this
                // request's; a newer request keeps its own.
                if (m_LoadBgmCancellationTokenSource == cancellationTokenSource) m_LoadBgmCancellationTokenSource = null;
                return;
            }

            // ロード中にキャンセルされたら再生しない
            if (cts.IsCancellationRequested)
            {
                // The load finished but was cancelled meanwhile, so the fresh asset is released
                // instead of played.
                asset.Dispose();
                return;
            }

            // クリップの再生
            m_BgmAsset?.Dispose();
            // Reaching here means no newer request cancelled this one, so the field still holds
            // this request's own source and can be cleared.
            m_LoadBgmCancellationTokenSource = null;
            // The previous asset was disposed just above; this one is kept until the next BGM
            // replaces it.
            m_BgmAsset = asset;
            // BGM loops on its own channel, with the change duration handed to the base call
            // together with the BGM fader.
            PlayAudioClip(
                (int)ChannelList.Bgm,
                asset.Asset,
                true,
                (int)VolumeParameterList.BgmFader,
                changeFadeOutDuration
            );
        }

        /// <summary>
        /// BGM停止
        /// </summary>
        /// <param name="fadeDuration">フェードアウト秒</param>
        public void StopBgm(float fadeDuration)
        {
            StopChannel((int)ChannelList.Bgm, (int)VolumeParameterList.BgmFader, fadeDuration);
        }

        /// <summary>
        /// SE再生
        /// </summary>
        /// <param name="id">再生するID</param>
        /// <param name="fadeDuration">フェードインの処理時間</param>
        /// <param name="isLoop">ループ再生するかどうか</param>
        public void PlaySe(string id, float fadeDuration = 0f, bool isLoop = false)
        {
            // Sound effects are looked up by id through the base class and faded with the SE
            // fader; the defaults give an immediate, one-shot play.
            PlayAudioSource(
                id,
                isLoop,
                (int)VolumeParameterList.SeFader,
                fadeDuration
            );
        }

        /// <summary>
        /// SE停止
        /// </summary>
        /// <param name="id">止めるID</param>
        /// <param name="fadeDuration">フェードアウトの処理時間</param>
        public void StopSe(string id, float fadeDuration = 0f)
        {
            StopAudioSource(id, (int)VolumeParameterList.SeFader, fadeDuration);
        }

        /// <summary>
        /// Voice再生
        /// </summary>
        /// <param name="id">再生するID</param>
        public void PlayVoice(string id)
        {
            // Lazy lookup, so the cache only needs to be registered by the time the first voice
            // plays.
            if (m_AssetCache == null) { m_AssetCache = ServiceLocator.Resolve<IAssetCache>(); }
            // Voice never loops, and it passes -1 where BGM and sound effects pass a fader entry.
            PlayAudioClip(
                (int)ChannelList.Voice,
                m_AssetCache.VoiceAudioClip.GetData(id),
                false, -1
            );
        }

        /// <summary>
        /// Voice一時停止
        /// </summary>
        public void PauseVoice()
        {
            // Only the voice channel is paused; BGM and sound effects carry on.
            PauseChannel((int)ChannelList.Voice);
        }

        /// <summary>
        /// Voice再生再開
        /// </summary>
        public void ResumeVoice()
        {
            ResumeChannel((int)ChannelList.Voice);
        }

        /// <summary>
        /// Each menu sound below is a sound effect played with the PlaySe defaults.
        /// </summary>
        public void PlayEnterSe()
        {
            PlaySe("FxUiNotify01");
        }

        public void PlayCancelSe()
        {
            PlaySe("FxUiCancel01");
        }

        public void PlayCursorSe()
        {
            PlaySe("FxUiCursor01");
        }

        public void PlayDecideSe()
        {
            PlaySe("FxUiDecide01");
        }

        public void PlayDeniedSe()
        {
            // Uses the same sound id as PlayCancelSe.
            PlaySe("FxUiCancel01");
        }
    }
}
