/*
 * Talk command holding a target camera field of view and the duration of the transition to it.
 */
using System;
using UnityEngine;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class ChangeCameraFovCommand : TalkCommandBase, IChangeCameraFovCommand
    {
        [SerializeField] private float m_TargetFov;
        [SerializeField] private float m_TransitionDuration;

        public float TargetFov => m_TargetFov;
        public float TransitionDuration => m_TransitionDuration;
    }
}
