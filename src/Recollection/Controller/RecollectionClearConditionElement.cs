/*
 * Stores one recollection clear condition as a serialized integer type code plus float arguments.
 */
using Fensalix.Recollection.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fensalix.Recollection.Controller
{
    [Serializable]
    public sealed class RecollectionClearConditionElement :
        IRecollectionClearCondition
    {
        [SerializeField] private int m_Type;
        [SerializeField] private float[] m_Args;

        public RecollectionClearConditionElement(int type, IEnumerable<float> args)
        {
            m_Type = type;
            // ToArray copies the arguments, so later changes to the source sequence don't reach
            // this condition; a null sequence throws.
            m_Args = args.ToArray();
        }

        public ClearConditionType Type => (ClearConditionType)m_Type;
        public IReadOnlyList<float> Args => m_Args;
    }
}
