/*
 * Declares the system test scene starter, a debug scene starter run early through execution order
 * -2. It holds serialized references to a menu parent, menu objects, an address view and an
 * achievement id input field.
 */
using UnityEngine;
using Fensalix.Debug;
using UnityEngine.UI;
using UniRx;

namespace Fensalix.Test
{
    [DefaultExecutionOrder(-2)]
    internal sealed class SystemTest : DebugSceneStarter
    {
        [SerializeField]
        private Transform m_MenuParent;
        [SerializeField]
        private GameObject m_ChangeMenu;
        [SerializeField]
        private GameObject m_Menu1;
        [SerializeField]
        private GameObject m_Menu2;
        [SerializeField]
        private GameObject m_NewEmbeddedMenu;
        [SerializeField]
        private GameObject m_AddressView;

        [SerializeField]
        private InputField m_AchievementIdInput;
    }
}
