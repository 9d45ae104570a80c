/*
 * Plays the opening telop. It triggers the opening animation on character 0, sets the camera to
 * the opening field of view and spawns the telop. It then hides the global fader, waits for the
 * telop animation to finish plus two seconds, and disposes the telop. After each awaited step a
 * cancel check returns early, disposing the telop once it exists.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Graphics.Camera;
using HeavisideCreations.Time;
using UniRx;

namespace Fensalix.Day
{
	/// <summary>
	/// オープニングのTelopの演出に関するユーティリティクラスです。
	/// </summary>
	internal static class OpeningDayTelopUtil
	{
		/// <summary>
		/// オープニングのTelop演出の再生処理
		/// </summary>
		/// <param name="dayArgs">各Dayにおいて必要な情報・インスタンスが入った共通の引数。</param>
		/// <param name="cancellationToken">キャンセル通知を送るオブジェクト。</param>
		public static async UniTask PlayOpeningDayTelopAsync(DayArgs dayArgs, CancellationToken cancellationToken)
		{
			// アニメーションが一箇所にまとまっているので、Trigger を使う
			var mainCamera = ServiceLocator.Resolve<ICamera>();
			dayArgs.CharacterCollection.GetCharacterFromIndex(0).Animator.SetTrigger("OpeningStart");

			await mainCamera.ChangeFov(CameraUtil.GetCameraFov(CameraUtil.CameraFov.Opening), 0f, 0f);
			if (cancellationToken.IsCancellationRequested == true) return;

			var telopAsset = await ServiceLocator.Resolve<IAssetLoader>().InstantiateAsync("Day/OpeningDayTelop", parent: null, false, cancellationToken);
			if (cancellationToken.IsCancellationRequested == true)
			{
				telopAsset.Dispose();
				return;
			}

			// SuppressCancellationThrow turns a cancel during this one-frame wait into a normal
			// return, so the check below handles it and disposes the telop.
			await UniTask.DelayFrame(1, PlayerLoopTiming.Update, cancellationToken: cancellationToken).SuppressCancellationThrow();
			if (cancellationToken.IsCancellationRequested == true)
			{
				telopAsset.Dispose();
				return;
			}
			dayArgs.GlobalFaderTweener.gameObject.SetActive(false);

			// Telopのシーケンスの終了を待つ
			await telopAsset.Asset.GetComponent<OpeningDayTelopController>().AnimationFinished;
			if (cancellationToken.IsCancellationRequested == true)
			{
				telopAsset.Dispose();
				return;
			}

			await TimerFactory.WaitWithUnityTime(2.0f, null, cancellationToken);

			telopAsset.Dispose();
		}
	}
}
