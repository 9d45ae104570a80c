using System.Collections.Generic;

namespace Fensalix.UserData.Model
{
    /// <summary>コーヒースキルのステータス</summary>
    public interface ICoffeeSkillStatus
    {
        int Level { get; }
        /// <summary>Key = スキルマスタの Index, Value = 習得レベル</summary>
        IReadOnlyDictionary<int, int> SkillLevels { get; }
    }
}
