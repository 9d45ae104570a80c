namespace Fensalix.Recollection.Model
{
    /// <summary>回想の解放条件</summary>
    public enum UnlockConditionType
    {
        /// <summary>Args に並ぶ回想がすべてクリア済み</summary>
        RecollectionCompleted,
        /// <summary>解放済みの回想が Args[0] 個以上</summary>
        OpenedCount,
        /// <summary>解放済みの回想が全体の Args[0] % 以上</summary>
        OpenedPercentage,
    }
}
