/*
 * Stores one recollection unlock condition as a serialized integer type code plus integer
 * arguments.
 */
using Fensalix.Recollection.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fensalix.Recollection.Controller
{
    [Serializable]
    public sealed class RecollectionUnlockConditionElement :
        IRecollectionUnlockCondition
    {
        [SerializeField] private int m_Type;
        [SerializeField] private int[] m_Args;

        /// <summary>
        /// The cast does not check the value, so a code with no named UnlockConditionType member
        /// passes through unchanged.
        /// </summary>
        public UnlockConditionType Type => (UnlockConditionType)m_Type;

        public IReadOnlyList<int> Args => m_Args;

        public RecollectionUnlockConditionElement(int type, IEnumerable<int> args)
        {
            m_Type = type;
            m_Args = args.ToArray();
        }
    }
}
