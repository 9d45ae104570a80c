/*
 * Holds the serialized data that every talk command inherits, such as the acting person, a
 * parallel flag, a wait time and window type.
 */
using System;
using UnityEngine;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class TalkCommandBase : ITalkCommand
    {
        /// <summary>
        /// Fields are private with no constructor, so values come only from serialized data; unset
        /// ones read as 0 or false.
        /// </summary>
        [SerializeField] private int m_PersonIndex;
        [SerializeField] private bool m_isParallel;
        [SerializeField] private float m_WaitSeconds;
        [SerializeField] private int m_AnimationIndex;
        [SerializeField] private int m_WindowType;

        public int PersonIndex => m_PersonIndex;
        public bool IsParallel => m_isParallel;
        public float WaitSeconds => m_WaitSeconds;
        public int AnimationIndex => m_AnimationIndex;
        public int WindowType => m_WindowType;
    }
}
