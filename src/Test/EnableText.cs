/*
 * Shows "ENABLE" or "DISABLE" in the Text on the same GameObject, so a test scene can display an
 * IEnablable state.
 */
using HeavisideCreations;
using HeavisideCreations.UI;
using UnityEngine.UI;

namespace Fensalix.Test
{
    sealed class EnableText : MonoBehaviourEx, IEnablable
    {
        private Text m_Text;

        private void Awake()
        {
            m_Text = GetComponent<Text>();
        }

        public void SetEnabled(bool isEnabled)
        {
            m_Text.text = isEnabled ? "ENABLE" : "DISABLE";
        }
    }
}
