/*
 * Write side of the coffee skill status: learns a skill by index.
 */
namespace Fensalix.UserData.Model
{
    /// <summary>コーヒースキルのステータスの書き込み用インターフェース。</summary>
    public interface IModifiableCoffeeSkillStatus
    {
        void LearnSkill(int index);
    }
}
