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

        private void LateUpdate()
        {
            m_Text.text = State == null ? m_Label : $"{m_Label}: {State}";
        }
    }
}
