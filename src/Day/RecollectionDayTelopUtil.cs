/*
 * Plays the dated telop used by recollection and present days. Both public entry points pass a
 * date to one shared routine. That routine picks a gradation sprite by date, instantiates the
 * telop view and hands it the formatted date and sprite. It then waits, hides the global fader,
 * waits again and disposes both assets. Present days use a date fixed in code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Sts;
using HeavisideCreations.Time;
using Fensalix.Recollection.Model;
using UnityEngine;
using UniRx;

namespace Fensalix.Day
{
	/// <summary>
	/// 各Dayの「日付テロップ」再生に関するユーティリティクラスです。
	/// </summary>
	internal static class RecollectionDayTelopUtil
	{
		/// <summary>
		/// Thresholds must stay in ascending order. The last entry's default date is never
		/// compared; that entry only serves as the result for dates later than every threshold.
		/// </summary>
		private static ValueTuple<DateTime, string>[] s_GradationDates = new ValueTuple<DateTime, string>[]
		{
			(new DateTime(2020, 3, 31), "Day/Gradation0"),
			(new DateTime(2020, 5, 31), "Day/Gradation1"),
			(new DateTime(2020, 7, 31), "Day/Gradation2"),
			(new DateTime(2020, 11, 30), "Day/Gradation3"),
			(new DateTime(2021, 2, 28), "Day/Gradation4"),
			(new DateTime(2021, 6, 30), "Day/Gradation5"),
			(new DateTime(2024, 6, 30), "Day/Gradation6"),
			(default, "Day/Gradation7") // fallback
		};

		/// <summary> 回想Dayの「日付テロップ」再生処理 </summary>
		public static UniTask PlayRecollectionDayTelopAsync(DayArgs dayArgs, IRecollectionMaster recollectionMaster, CancellationToken cancellationToken) => PlayDayTelopAsync(dayArgs, recollectionMaster.Date, cancellationToken);

		public static UniTask PlayPresentDayTelopAsync(DayArgs dayArgs, CancellationToken cancellationToken) => PlayDayTelopAsync(dayArgs, new DateTime(2024, 7, 27), cancellationToken);

		/// <summary>
		/// Dayの「日付テロップ」再生の共通処理実装
		/// </summary>
		private static async UniTask PlayDayTelopAsync(DayArgs dayArgs, DateTime date, CancellationToken cancellationToken)
		{
			// Collects the loaded sprite and the telop instance, so each early return and the
			// normal end release both together.
			var disposables = new UniRx.CompositeDisposable();

			var assetLoader = ServiceLocator.Resolve<IAssetLoader>();

			//グラデーションテクスチャ読み込み
			var gradationAsset = await assetLoader.LoadAssetAsync<Sprite>(GetGradationAssetAddress(date), cancellationToken);
			disposables.Add(gradationAsset);
			if (cancellationToken.IsCancellationRequested == true)
			{
				disposables.Dispose();
				return;
			}

			//文言アセット生成
			var dateViewAsset = await assetLoader.InstantiateAsync("Day/RecollectionDayTelop", parent: null, false, cancellationToken);
			disposables.Add(dateViewAsset);
			if (cancellationToken.IsCancellationRequested == true)
			{
				disposables.Dispose();
				return;
			}

			//受け渡し
			var sink = dateViewAsset.Asset.GetComponent<ISink>();
			var args = new Dictionary<string, object>
			{
				{ "Day", date.ToString("yyyy.MM.dd") },
				{ "Gradation", gradationAsset.Asset }
			};
			// The view gets the sprite itself, so the sprite stays loaded until the disposables
			// are released at the end.
			sink.ReceiveArgs(args);

			//待機
			await TimerFactory.WaitWithUnityTime(2.0f, null, cancellationToken);
			if (cancellationToken.IsCancellationRequested == true)
			{
				disposables.Dispose();
				return;
			}

			//今回は、1st演出世代の黒矩形を退場させてそのまま終わらせる、という作り
			dayArgs.GlobalFaderTweener.gameObject.SetActive(false);

			//少し見せる
			await TimerFactory.WaitWithUnityTime(2.0f, null, cancellationToken);

			disposables.Dispose();
		}


		/// <summary> <see cref="s_GradationDates"/>を参照し、引数の日付から使用するグラデーションテクスチャのアドレスを返す </summary>
		private static string GetGradationAssetAddress(DateTime dateTime)
		{
			for (var i = 0; i < s_GradationDates.Length - 1; i++)
			{
				// The comparison is inclusive: a date equal to a threshold gets that entry, and a
				// date one day later gets the next one.
				if (dateTime <= s_GradationDates[i].Item1)
				{
					return s_GradationDates[i].Item2;
				}
			}
			return s_GradationDates[s_GradationDates.Length - 1].Item2;
		}
	}
}
