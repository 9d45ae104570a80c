/*
 * Carries values between main states: the mode, the modifiable user data and whether the player
 * came from the title. Only m_Mode is a serialized field; UserData and ComesFromTitle are
 * auto-properties, which Unity does not serialize.
 */
using System.Runtime.CompilerServices;
using CriWare;

namespace Fensalix
{
    /// <summary>
    /// MainState間で渡したい値
    /// </summary>
    [System.Serializable]
    internal class MainArgs
    {
        public enum ModeType
        {
            None,
            Main,
            Select,
        }

        /// <summary>
        /// 現在のモード
        /// </summary>
        [UnityEngine.SerializeField]
        private ModeType m_Mode;

        /// <summary>
        /// 現在のモード
        /// </summary>
        public ModeType Mode
        {
            get => m_Mode;
            set => m_Mode = value;
        }

        /// <summary>
        /// ユーザーデータ
        /// </summary>
        public UserData.Model.IModifiableUserData UserData { get; set; }

        /// <summary>
        /// タイトルからご来店か
        /// </summary>
        public bool ComesFromTitle { get; set; }
    }
}
