/*
 * Talk command holding a fade-out duration in seconds on top of the shared fields.
 */
using System;
using UnityEngine;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class FadeOutCommand : TalkCommandBase, IFadeOutCommand
    {
        [SerializeField] private float m_DurationSeconds;
        public float DurationSeconds => m_DurationSeconds;
    }
}
