/*
 * Debug scene whose public Play and Stop methods forward to a serialized CRI Atom sound source.
 */
using HeavisideCreations;
using UnityEngine;

namespace Fensalix.Debug.System
{
	[DefaultExecutionOrder( -2 )]
	internal sealed class SoundTest : DebugSceneStarter
	{
		[SerializeField] private CriWare.CriAtomSource m_Source = default;

		public void Play()
		{
			m_Source.Play();
		}

		public void Stop()
		{
			m_Source.Stop();
		}
	}
}
