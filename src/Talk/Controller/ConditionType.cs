namespace Fensalix.Talk.Controller
{
    /// <summary>条件式の要素の種類。Stored as an int; its values come with the talk controller.</summary>
    public enum ConditionType
    {
        /// <summary>汎用フラグ Args[0] の値が Args[1]</summary>
        GeneralFlag,
        /// <summary>トピックフラグ Args[0] の値が Args[1]</summary>
        TopicFlag,
        /// <summary>前回の回想の ID が Args[0]</summary>
        PreviousRecollectionId,
        /// <summary>前回の回想をクリアしたか (Args[0]: 1 = した, 0 = していない)</summary>
        PreviousRecollectionCleared,
        /// <summary>前回の回想がリピートか (Args[0]: 1 = リピート, 0 = 初回)</summary>
        PreviousRecollectionRepeated,
        /// <summary>回想の解放率が Args[0] % 以上</summary>
        UnlockedPercentage,
    }
}
