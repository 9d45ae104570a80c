/*
 * Serializable condition element that stores its type as a raw int and its arguments as an int
 * array. Type casts the stored int to ConditionType without a range check, so an unknown number
 * yields an unnamed enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HeavisideCreations;
using HeavisideCreations.MasterData;
using UniRx;
using UnityEngine;

namespace Fensalix.Talk.Controller
{
    [Serializable]
    public class TopicConditionElement : ITopicConditionElement
    {
        [SerializeField]
        int m_Type;
        [SerializeField]
        int[] m_ArgList;

        public TopicConditionElement(int type, IEnumerable<int> args)
        {
            m_Type = type;
            // ToArray takes a snapshot of the arguments, so later changes to the source sequence
            // do not affect the element.
            m_ArgList = args.ToArray();
        }

        public ConditionType Type => (ConditionType)m_Type;
        public IReadOnlyList<int> ArgList => m_ArgList;
    }
}
