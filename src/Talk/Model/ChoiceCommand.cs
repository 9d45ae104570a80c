/*
 * Talk command that carries only a choice ID beyond the shared fields.
 */
using System;
using UnityEngine;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class ChoiceCommand : TalkCommandBase, IChoiceCommand
    {
        [SerializeField] private string m_ChoiceId;

        public string ChoiceId => m_ChoiceId;
    }
}
