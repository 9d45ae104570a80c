/*
 * Read-only view of user data: play and start times, two int-to-int flag dictionaries, present-day
 * data, recollection and glossary progress, coffee logs as a list, and the coffee skill status.
 */
using System;
using System.Collections.Generic;
using Fensalix.Glossary.Model;
using Fensalix.Recollection.Model;

namespace Fensalix.UserData.Model
{
    /// <summary>ユーザーデータの読み取り用インターフェース。</summary>
    public interface IUserData
    {
        TimeSpan PlayTime { get; }
        DateTime StartedTime { get; }
        IReadOnlyDictionary<int, int> GeneralFlags { get; }
        IReadOnlyDictionary<int, int> TopicFlags { get; }
        IPresentDayPlayData PresentDayPlayData { get; }
        IRecollectionProgressCollection RecollectionProgressCollection { get; }
        IGlossaryProgressCollection GlossaryProgressCollection { get; }
        IReadOnlyList<ICoffeeLog> CoffeeLogs { get; }
        ICoffeeSkillStatus CoffeeSkillStatus { get; }
    }
}
