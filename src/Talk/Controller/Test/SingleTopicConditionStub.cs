/*
 * Test topic condition with exactly one element, built from a condition type and its integer
 * arguments. The params array becomes the element's ArgList as it is, so passing no arguments
 * gives an empty list.
 */
using System;
using System.Collections.Generic;

namespace Fensalix.Talk.Controller.Test
{
    public class SingleTopicConditionStub : TopicConditionStub
    {
        public SingleTopicConditionStub(string topicId, ConditionType type, params int[] args) : base(topicId)
        {
            ElementList = new[]
                {
                    new Element
                    {
                        Type = type,
                        ArgList = args
                    }
                };
        }

        /// <summary>
        /// Minimal mutable element that lets the stub set its type and arguments.
        /// </summary>
        internal class Element : ITopicConditionElement
        {
            public ConditionType Type { get; set; }
            public IReadOnlyList<int> ArgList { get; set; }
        }
    }
}
