/*
 * Talk command holding its own wait duration in seconds, separate from the base WaitSeconds field.
 */
using System;
using UnityEngine;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class WaitCommand : TalkCommandBase, IWaitCommand
    {
        [SerializeField] private float m_CommandWaitSeconds;
        public float CommandWaitSeconds => m_CommandWaitSeconds;
    }
}
