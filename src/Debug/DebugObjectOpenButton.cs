/*
 * Draws a plus/minus toggle at the top right of a 1920x1080 IMGUI area that shows or hides a node
 * object, and destroys its own game object in Start.
 */
using HeavisideCreations;
using UnityEngine;

namespace Fensalix.Debug
{
	public class DebugObjectOpenButton : MonoBehaviourEx
	{
		[SerializeField] GUISkin m_GUISkin = default;
		[SerializeField] private GameObject m_Node = default;

		private bool m_isOpen = default;

		private void Start()
		{
			Destroy( gameObject );
		}

		private void OnGUI()
		{
			GUILayout.BeginArea( new Rect( 0, 0, 1920, 1080 ) );
			{
				GUILayout.BeginHorizontal();
				{
					// Flexible space pushes the button to the right edge of the area.
					GUILayout.FlexibleSpace();
					// m_isOpen follows the node's shown state and is changed only by these two
					// buttons.
					if( !m_isOpen )
					{
						if( GUILayout.Button( "＋", m_GUISkin.GetStyle( "button" ), GUILayout.Width( 40 ), GUILayout.Height( 40 ) ) )
						{
							m_isOpen = true;
							m_Node.SetActive( true );
						}
					}
					else
					{
						if( GUILayout.Button( "－", m_GUISkin.GetStyle( "button" ), GUILayout.Width( 40 ), GUILayout.Height( 40 ) ) )
						{
							m_isOpen = false;
							m_Node.SetActive( false );
						}
					}
				}
				GUILayout.EndHorizontal();
			}
			GUILayout.EndArea();
		}
	}
}
