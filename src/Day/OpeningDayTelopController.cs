/*
 * Drives the opening telop's date display. The view model starts at the current local time and its
 * args are pushed to the ISink on the same object. Between the receiver's text-animation start and
 * finish events, the date is randomized on every frame. On finish it settles on a fixed date
 * forced to JST, and AnimationFinished emits once and completes.
 */
using HeavisideCreations;
using HeavisideCreations.Sts;
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Fensalix.Day
{
    internal sealed class OpeningDayTelopController : MonoBehaviourEx
    {
        [SerializeField]
        private OpeningDayTelopEventReceiver m_EventReceiver;

        /// <summary>
        /// AsyncSubject only delivers its value after OnCompleted, and subscribers that arrive
        /// later still receive it.
        /// </summary>
        private AsyncSubject<Unit> m_AnimationFinished = new AsyncSubject<Unit>();
        public IObservable<Unit> AnimationFinished => m_AnimationFinished;

        private OpeningDayTelopViewModel m_ViewModel;

        private void Awake()
        {
            m_ViewModel = new OpeningDayTelopViewModel(DateTime.Now);
            GetComponent<ISink>().ReceiveArgs(m_ViewModel.ExposeArgs());

            // Shared by both handlers: the start handler assigns it and the finish handler
            // disposes it.
            IDisposable dateTimeChangeSubscription = null;

            m_EventReceiver.TextAnimationStarted
                .Subscribe(x =>
                    {
                        dateTimeChangeSubscription = this.UpdateAsObservable()
                            .Subscribe(_ =>
                                {
                                    // Frames with zero deltaTime, such as when the time scale is
                                    // 0, leave the date unchanged.
                                    if (Time.deltaTime > 0)
                                    {
                                        m_ViewModel.SetRandomDateTime();
                                    }
                                })
                            .AddTo(this);
                    })
                .AddTo(this);

            m_EventReceiver.TextAnimationFinished
                .Subscribe(_ =>
                    {
                        dateTimeChangeSubscription.Dispose();
                        dateTimeChangeSubscription = null;

                        // The randomized per-frame updates are stopped first, so nothing
                        // overwrites this final date.
                        m_ViewModel.SetDateTime(s_GameStartDate, isForceJst: true);

                        m_AnimationFinished.OnNext(default);
                        m_AnimationFinished.OnCompleted();
                    })
                .AddTo(this);
        }

        /// <summary>
        /// The fixed date the telop settles on when its text animation finishes.
        /// </summary>
        private static readonly DateTime s_GameStartDate = new DateTime(2024, 7, 26, 17, 27, 0);
    }
}
