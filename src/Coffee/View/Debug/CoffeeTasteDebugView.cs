/*
 * Debug display for coffee taste built on DebugObjectBase, holding text fields for bean and coffee
 * parameters plus one extra GameObject.
 */
using Fensalix.Debug;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;

namespace Fensalix.Coffee.View.Debug
{
    /// <summary>
    /// コーヒー味覚デバッグ表示の処理。
    /// </summary>
    internal sealed class CoffeeTasteDebugView : DebugObjectBase, ICoffeeTasteDebugView
    {
        #region member variables

        [SerializeField]
        private GameObject m_SinkObject = null;

        /// <summary>
        /// The fields start null and are filled only by assignment in the Unity Inspector through
        /// SerializeField.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI[] m_BeanParams = null;

        [SerializeField]
        private TextMeshProUGUI[] m_CoffeeParams = null;

        #endregion member variables
    }
}
