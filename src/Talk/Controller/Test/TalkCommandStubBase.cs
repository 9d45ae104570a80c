using Fensalix.Talk.Model;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// すべてのトークコマンドが継承する基底クラスです。
    /// </summary>
    public class TalkCommandStubBase : ITalkCommand
    {
        /// <summary>
        /// キャラクター識別番号です。
        /// </summary>
        public int PersonIndex { get; set; } = -1;
        /// <summary>
        /// レイヤー番号です。
        /// </summary>
        public int AnimationIndex { get; set; } = -1;
        /// <summary>
        /// 並列実行
        /// </summary>
        public bool IsParallel { get; set; }
        /// <summary>
        /// 処理終了後の待機時間（秒）
        /// </summary>
        public float WaitSeconds { get; set; }
        /// <summary>
        /// ウィンドウの種類
        /// </summary>
        public int WindowType { get; set; }
    }
}
