namespace Fensalix.Config
{
    /// <summary>
    /// コンフィグ情報を扱うクラスのインターフェース。
    /// </summary>
    public interface IConfigManager
    {
        #region properties

        /// <summary>
        /// 読み出し用のコンフィグデータ。
        /// </summary>
        IConfigData ConfigData { get; }

        /// <summary>
        /// 書き出し用のコンフィグデータ。
        /// </summary>
        IConfigDataModifier ConfigDataModifier { get; }

        #endregion properties

        #region methods

        /// <summary>
        /// 現在のデータをファイルに保存する。
        /// </summary>
        void Save();

        /// <summary>
        /// サウンドの設定をゲームに反映する。
        /// </summary>
        void ReflectSoundConfig();

        /// <summary>
        /// グラフィックの設定をゲームに反映する。
        /// </summary>
        void ReflectGraphicConfig();

        /// <summary>
        /// キーバインドの設定をゲームに反映する。
        /// </summary>
        void ReflectInputConfig();

        /// <summary>
        /// 言語設定を反映する。
        /// </summary>
        void ReflectLanguageConfig();

        #endregion methods
    }
}
