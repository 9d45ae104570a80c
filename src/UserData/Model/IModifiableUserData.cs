/*
 * Extends the read-only user data with writable views of present-day data, recollection progress
 * and coffee skills. It also adds setters that take whole flag dictionaries and a method that adds
 * a coffee log.
 */
using System.Collections.Generic;
using Fensalix.Recollection.Model;

namespace Fensalix.UserData.Model
{
    /// <summary>ユーザーデータの書き込み用インターフェース。</summary>
    public interface IModifiableUserData : IUserData
    {
        IModifiablePresentDayPlayData ModifiablePresentDayPlayData { get; }
        IModifiableRecollectionProgressCollection ModifiableRecollectionProgressCollection { get; }
        IModifiableCoffeeSkillStatus ModifiableCoffeeSkillStatus { get; }
        void SetGeneralFlags(IReadOnlyDictionary<int, int> flags);
        void SetTopicFlags(IReadOnlyDictionary<int, int> flags);
        void AddCoffeeLog(ICoffeeLog coffeeLog);
    }
}
