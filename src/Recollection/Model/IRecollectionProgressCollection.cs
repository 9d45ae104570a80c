using System.Collections.Generic;

namespace Fensalix.Recollection.Model
{
    /// <summary>回想の解放情報</summary>
    public interface IRecollectionProgressCollection
    {
        /// <summary>Key = 回想ID, Value = RecollectionProgressType</summary>
        IReadOnlyDictionary<int, int> ProgressDictionary { get; }
        /// <summary>
        /// 事前スキルゲットフラグ
        /// Key = 回想ID, Value = 0 or 1
        /// </summary>
        IReadOnlyDictionary<int, int> PriorSkillGetFlags { get; }
    }
}
