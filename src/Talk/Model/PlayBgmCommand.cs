/*
 * Talk command carrying a BGM address in addition to the shared fields.
 */
using System;
using UnityEngine;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class PlayBgmCommand : TalkCommandBase, IPlayBgmCommand
    {
        [SerializeField] private string m_BgmAddress;
        public string BgmAddress => m_BgmAddress;
    }
}
