/*
 * Talk command carrying a start image address in addition to the shared command fields.
 */
using System;
using UnityEngine;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class StartImageCommand : TalkCommandBase, IStartImageCommand
    {
        [SerializeField] private string m_ImageAddress;
        public string ImageAddress => m_ImageAddress;
    }
}
