/*
 * Turns two public methods, meant as animation event targets, into observables: StartRoulette
 * signals that the text animation started, and EndRoulette signals that it finished.
 */
using System;
using UniRx;

namespace Fensalix.Day
{
	/// <summary>
	/// オープニングのTelop演出用のAnimationEventReceiverのクラスです。
	/// </summary>
	internal sealed class OpeningDayTelopEventReceiver : HeavisideCreations.MonoBehaviourEx
	{
		private Subject<Unit> m_TextAnimationStarted = new Subject<Unit>();
		private Subject<Unit> m_TextAnimationFinished = new Subject<Unit>();

		/// <summary>テキストアニメーションが開始された事を示すObservable。</summary>
		public IObservable<Unit> TextAnimationStarted => m_TextAnimationStarted;

		/// <summary>テキストアニメーションが終了した事を示すObservable。</summary>
		public IObservable<Unit> TextAnimationFinished => m_TextAnimationFinished;

		private void Awake()
		{
			// Ties the disposal of both subjects to this component, so their streams end when it
			// is destroyed.
			m_TextAnimationStarted.AddTo(this);
			m_TextAnimationFinished.AddTo(this);
		}

		public void StartRoulette() => m_TextAnimationStarted.OnNext(default);

		public void EndRoulette() => m_TextAnimationFinished.OnNext(default);
	}
}
