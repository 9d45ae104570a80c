/*
 * Talk command that adds a chair index to the shared command fields.
 */
using System;
using UnityEngine;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class AppearCommand : TalkCommandBase, IAppearCommand
    {
        [SerializeField] private int m_ChairIndex;
        public int ChairIndex => m_ChairIndex;
    }
}
