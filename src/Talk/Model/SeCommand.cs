/*
 * Talk command naming a sound effect ID and a volume value in addition to the shared fields.
 */
using System;
using UnityEngine;
using UniRx;

namespace Fensalix.Talk.Model
{
    [Serializable]
    public class SeCommand : TalkCommandBase, ISeCommand
    {
        [SerializeField] private string m_SeId;
        [SerializeField] private float m_Volume;

        public string SeId => m_SeId;
        public float Volume => m_Volume;
    }
}
