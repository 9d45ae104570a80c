/*
 * The skill contract: a skill may adjust a bean's level through the integer it is passed.
 */
namespace Fensalix.Coffee.Model.Skill
{
    /// <summary>コーヒースキル</summary>
    public interface ICoffeeSkillMaster
    {
        void ModifyBeanLevel(int beanIndex, IModifiableInteger level);
    }
}
