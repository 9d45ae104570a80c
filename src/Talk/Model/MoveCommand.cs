/*
 * Talk command carrying a position ID in addition to the shared fields.
 */
using System;
using UnityEngine;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class MoveCommand : TalkCommandBase, IMoveCommand
    {
        [SerializeField] private string m_PositionId;
        
        public string PositionId => m_PositionId;
    }
}
