using HeavisideCreations;
using HeavisideCreations.Input;
using HeavisideCreations.Message;
using HeavisideCreations.Sound;

namespace Fensalix.Config
{
    /// <summary>
    /// コンフィグで保存できる値を変更するインターフェース。
    /// </summary>
    public interface IConfigDataModifier
    {
        #region methods

        /// <summary>
        /// BGMのボリュームを設定する。
        /// </summary>
        void SetBgmVolume(int volume);

        /// <summary>
        /// SEのボリュームを設定する。
        /// </summary>
        void SetSeVolume(int volume);

        /// <summary>
        /// グラフィック品質のインデックスを設定する。
        /// </summary>
        void SetQuality(int quality);

        /// <summary>
        /// ウィンドウの解像度を設定する。
        /// </summary>
        void SetWindowSize(int width, int height);

        /// <summary>
        /// ウィンドウモードを設定する。
        /// </summary>
        void SetWindowMode(WindowMode mode);

        /// <summary>
        /// キーボード情報を設定する。
        /// </summary>
        void SetKeyboardBindCode(int keyType, KeyBindCode keyBind, bool isSwap);

        /// <summary>
        /// ゲームパッド情報を設定する。
        /// </summary>
        void SetGamepadBindCode(int keyType, KeyBindCode keyBind, bool isSwap);

        /// <summary>
        /// 言語を設定する。
        /// </summary>
        void SetLanguage(LanguageCode language);

        #endregion methods
    }
}
