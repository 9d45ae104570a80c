/*
 * Talk command holding a fade-in duration in seconds on top of the shared fields.
 */
using System;
using UnityEngine;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class FadeInCommand : TalkCommandBase, IFadeInCommand
    {
        [SerializeField] private float m_DurationSeconds;
        public float DurationSeconds => m_DurationSeconds;
    }
}
