using HeavisideCreations;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Prop
{
    /// <summary>小道具: 状態を一行 ("Mill: ground coffee") で表示する</summary>
    internal class AnimatableProp : MonoBehaviourEx, IAnimatableProp
    {
        [SerializeField] private string m_Label;
        [SerializeField] private Animator m_Animator;
        [SerializeField] private Text m_Text;

        public Transform Transform => transform;
        public Animator Animator => m_Animator;

        /// <summary>The prop's own state; null shows the label alone.</summary>
        protected virtual string State => null;

        private void Awake() => ShowState();

        /// <summary>Sets a state field and shows the new state.</summary>
        protected void SetState<T>(ref T field, T value)
        {
            field = value;
            ShowState();
        }

        private void ShowState()
        {
            m_Text.text = State == null ? m_Label : $"{m_Label}: {State}";
        }
    }
}
