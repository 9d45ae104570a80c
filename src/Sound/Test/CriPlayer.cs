/*
 * Test component that plays, through a CriAtomSource, the cue named in an input field, stops it,
 * and sets its volume from a slider whose top value is 1.
 */
using CriWare;
using HeavisideCreations;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Sound.Test
{
    public class CriPlayer : MonoBehaviourEx
    {
        [SerializeField]
        private CriAtomSource m_Source;
        [SerializeField]
        private InputField m_CueIdText;
        [SerializeField]
        private Slider m_VolumeSlider;

        private void Start()
        {
            m_VolumeSlider.maxValue = 1.0f;
            // The slider starts at the source's current volume.
            m_VolumeSlider.value = m_Source.volume;
        }
        public void Play()
        {
            // The cue name is re-read from the text field on every Play, so editing the field
            // takes effect on the next press.
            m_Source.cueName = m_CueIdText.text;
            m_Source.Play();
        }

        public void Stop()
        {
            m_Source.Stop();
        }

        public void VolumeChanged()
        {
            m_Source.volume = m_VolumeSlider.value;
        }
    }
}
