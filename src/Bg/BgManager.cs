/*
 * Background manager of the cafe. On Awake it registers itself as IBgManager with the service
 * locator and passes itself and the car controller to IPausableExtensions.Subscribe. Pause and
 * Resume only flip IsPausing, and SetType only shows the type in the text.
 */
using Fensalix.Recollection.Model;
using HeavisideCreations;
using HeavisideCreations.Time;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Bg
{
    /// <summary>背景マネージャ (Cafe シーン)。停止中は車も止まる</summary>
    internal sealed class BgManager : MonoBehaviourEx, IBgManager
    {
        [SerializeField] private Text m_Text;
        [SerializeField] private CarController m_CarController;

        /// <summary>
        /// Starts false, so the background begins unpaused.
        /// </summary>
        private readonly ReactiveProperty<bool> m_IsPausing = new ReactiveProperty<bool>(false);

        public IReadOnlyReactiveProperty<bool> IsPausing => m_IsPausing;

        private void Awake()
        {
            // AddTo ties the registration and the subscription below to this component's lifetime.
            ServiceLocator.Register<IBgManager>(this).AddTo(this);
            IPausableExtensions.Subscribe(this, m_CarController).AddTo(this);
        }

        public void SetType(BackgroundType backgroundType)
        {
            m_Text.text = $"Background: {backgroundType}";
        }

        public void Pause()
        {
            m_IsPausing.Value = true;
        }

        public void Resume()
        {
            m_IsPausing.Value = false;
        }
    }
}
