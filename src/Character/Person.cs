/*
 * One character on stage: its animator plays motions, a position tweener moves it, and a camera
 * binder can be bound to its camera locator. Pause sets the animator speed to 0 and pauses the
 * tweener; Resume sets the speed back to 1, so any other speed set before the pause is not
 * restored.
 */
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Time;
using HeavisideCreations.Tween;
using UnityEngine;

namespace Fensalix.Character
{
    /// <summary>登場人物 1 人 (Character/Person プレハブ)</summary>
    internal sealed class Person : MonoBehaviourEx, ICharacter, IPausable
    {
        [SerializeField] private Animator m_Animator;
        [SerializeField] private PositionTweener m_PositionTweener;
        [SerializeField] private Transform m_CameraLocator;

        public Animator Animator => m_Animator;
        /// <summary>
        /// Set by the character collection right after instantiation and used there for lookups.
        /// </summary>
        public int PersonIndex { get; set; }

        public UniTask MovePosition(ICharacterPosition position, float delay, float duration)
        {
            // The move is cancelled if this object is destroyed.
            return m_PositionTweener.StartTransition(position.Position, true, duration, delay, CancellationTokenOnDestroy);
        }

        public void AttachCamera(ILocatorBinder cameraLocatorBinder)
        {
            cameraLocatorBinder.Bind(m_CameraLocator);
        }

        public void Pause()
        {
            m_Animator.speed = 0f;
            m_PositionTweener.Pause();
        }

        public void Resume()
        {
            m_Animator.speed = 1f;
            m_PositionTweener.Resume();
        }
    }
}
