/*
 * Sets the referenced renderer's material colour once at start; reading material gives that
 * renderer its own material instance.
 */
using HeavisideCreations;
using UnityEngine;

namespace Fensalix.Debug.Coffee
{
	public class TestColorChanger : MonoBehaviourEx
	{
		[SerializeField] private Color m_Color = default;
		[SerializeField, SerializeInHierarchy] private MeshRenderer m_MeshRenderer = default;

		private void Start()
		{
			m_MeshRenderer.material.color = m_Color;
		}
	}
}
