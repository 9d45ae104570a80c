namespace Fensalix.Talk.Controller
{
    /// <summary>
    /// 会話状態。
    /// </summary>
    public enum TalkSituation
    {
        /// <summary>
        /// ボードゲーム
        /// </summary>
        BoardGame,

        /// <summary>
        /// 喫茶店
        /// </summary>
        Coffee,

        /// <summary>
        /// 会話
        /// </summary>
        Talk,
    }
}
