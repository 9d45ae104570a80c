/*
 * Builds the skill objects that the coffee model queries, all of them reached only through
 * ICoffeeSkillMaster. Every factory method returns either the private Skill class or its
 * BeanLevelUpSkill subclass. A caller passes a bean index and an IModifiableInteger holding that
 * bean's level to ModifyBeanLevel. A skill aimed at that bean adds its delta to the value in
 * place. Several skills can therefore be applied one after another to the same integer, and their
 * deltas add up.
 */
using UnityEngine;

namespace Fensalix.Coffee.Model.Skill
{
    /// <summary>
    /// コーヒースキルの生成。Only the bean-level-up skill changes anything the game asks a skill
    /// for; the milling and brew skills carry no called behaviour yet.
    /// </summary>
    public static class CoffeeSkillMasterFactory
    {
        public static ICoffeeSkillMaster CreateMillingSpeedRangeBonusSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateMillingQualityBonusSkill(Vector2Int range) => new Skill();
        public static ICoffeeSkillMaster CreateMillingFruitinessIncreseSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateMillingAcidityIncreseSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateMillingBitternessIncreseSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateMillingBodyIncreseSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateBrewWaterRangeBonusSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateBrewQualityBonusSkill(Vector2Int range) => new Skill();
        public static ICoffeeSkillMaster CreateBrewFruitinessIncreseSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateBrewAcidityIncreseSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateBrewBitternessIncreseSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateBrewBodyIncreseSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateQualityBonusByFruitinessSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateQualityBonusByAciditySkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateQualityBonusByBitternessSkill(int value) => new Skill();
        public static ICoffeeSkillMaster CreateQualityBonusByBodySkill(int value) => new Skill();
        /// <summary>指定した豆のレベルを levelDelta だけ上げるスキル</summary>
        public static ICoffeeSkillMaster CreateBeanLevelUpSkill(int beanIndex, int levelDelta) => new BeanLevelUpSkill(beanIndex, levelDelta);
        public static ICoffeeSkillMaster CreateMillingFruitinessBonusSkill(Vector2Int range) => new Skill();
        public static ICoffeeSkillMaster CreateMillingAcidityBonusSkill(Vector2Int range) => new Skill();
        public static ICoffeeSkillMaster CreateMillingBitternessBonusSkill(Vector2Int range) => new Skill();
        public static ICoffeeSkillMaster CreateMillingBodyBonusSkill(Vector2Int range) => new Skill();
        public static ICoffeeSkillMaster CreateBrewFruitinessBonusSkill(Vector2Int range) => new Skill();
        public static ICoffeeSkillMaster CreateBrewAcidityBonusSkill(Vector2Int range) => new Skill();
        public static ICoffeeSkillMaster CreateBrewBitternessBonusSkill(Vector2Int range) => new Skill();
        public static ICoffeeSkillMaster CreateBrewBodyBonusSkill(Vector2Int range) => new Skill();
        /// <summary>
        /// Shared base class. ModifyBeanLevel is virtual and empty, so a skill left as this type
        /// leaves every level exactly as it was.
        /// </summary>
        private class Skill : ICoffeeSkillMaster
        {
            public virtual void ModifyBeanLevel(int beanIndex, IModifiableInteger level)
            {
            }
        }

        /// <summary>
        /// Holds one bean index and one level delta, both fixed at creation. Being sealed, it is
        /// the only class here that replaces the base's empty method.
        /// </summary>
        private sealed class BeanLevelUpSkill : Skill
        {
            private readonly int m_BeanIndex;
            private readonly int m_LevelDelta;
            public BeanLevelUpSkill(int beanIndex, int levelDelta)
            {
                m_BeanIndex = beanIndex;
                m_LevelDelta = levelDelta;
            }
            public override void ModifyBeanLevel(int beanIndex, IModifiableInteger level)
            {
                // A level for any other bean passes through unchanged. For the matching bean,
                // level 2 with a delta of 1 becomes 3, and a negative delta lowers the level.
                if (beanIndex == m_BeanIndex)
                {
                    // The change is written through the setter, so the caller sees it in its own
                    // IModifiableInteger. No bound is applied to the result here.
                    level.Value += m_LevelDelta;
                }
            }
        }
    }
}
