using HeavisideCreations;
using HeavisideCreations.Input;
using HeavisideCreations.Message;
using HeavisideCreations.Sound;

namespace Fensalix.Config
{
    /// <summary>
    /// コンフィグで保存できる値のインターフェース。
    /// </summary>
    public interface IConfigData
    {
        #region properties

        /// <summary>
        /// キーバインド変更通知コールバック
        /// </summary>
        GetKeyBindConfigCallback GetKeyBindConfigCallback { get; }

        /// <summary>
        /// ボリューム取得コールバック
        /// </summary>
        GetVolumeConfigCallback GetVolumeConfigCallback { get; }

        /// <summary>
        /// BGMのボリューム。
        /// </summary>
        int BgmVolume { get; }

        /// <summary>
        /// SEのボリューム。
        /// </summary>
        int SeVolume { get; }

        /// <summary>
        /// グラフィック品質のインデックス。
        /// </summary>
        int Quality { get; }

        /// <summary>
        /// ウィンドウの横解像度。
        /// 概要が「フルスクリーン」以外のときにも、ユーザによって指定された解像度の値が保持される。
        /// </summary>
        int WindowWidth { get; }

        /// <summary>
        /// ウィンドウの縦解像度。
        /// 概要が「フルスクリーン」以外のときにも、ユーザによって指定された解像度の値が保持される。
        /// </summary>
        int WindowHeight { get; }

        /// <summary>
        /// ウィンドウモード。
        /// </summary>
        WindowMode WindowMode { get; }

        /// <summary>
        /// 言語コード
        /// </summary>
        LanguageCode Language { get; }

        #endregion properties

        #region methods

        /// <summary>
        /// キーボード情報を取得する。未定義なら null 。
        /// </summary>
        KeyBindCode GetKeyboardBindCode(int keyType);

        /// <summary>
        /// ゲームパッド情報を取得する。未定義なら null 。
        /// </summary>
        KeyBindCode GetGamepadBindCode(int keyType);

        #endregion methods
    }
}
