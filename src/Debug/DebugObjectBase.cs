/*
 * Base for debug objects that start disabled and show or hide all direct children together,
 * recording the state in IsEnabled.
 */
using HeavisideCreations;
using UnityEngine;

namespace Fensalix.Debug
{
	public abstract class DebugObjectBase : MonoBehaviourEx
	{
		public bool IsEnabled { get; private set; }

		protected virtual void Awake()
		{
			SetEnabled( false );
		}

		protected void SetEnabled( bool isEnabled )
		{
			IsEnabled = isEnabled;

			Transform t = transform;

			for (int i = 0; i < t.childCount; i++)
			{
				t.GetChild( i ).gameObject.SetActive( isEnabled );
			}
		}
	}
}
