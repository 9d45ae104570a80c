/*
 * Tracks an overall coffee skill level and a map from skill index to that skill's level. Each
 * LearnSkill call raises one skill by one and the overall level by one. Starting from a new
 * instance and changing it only through LearnSkill, Level therefore equals 1 plus the sum of all
 * skill levels. Visit passes both fields by reference to the save-data visitor.
 */
using System.Collections.Generic;
using HeavisideCreations.Extensions;
using HeavisideCreations.SaveData;
using Fensalix.UserData.Model;

namespace Fensalix.UserData
{
    /// <summary>
    /// コーヒースキルのステータス
    /// </summary>
    internal sealed class CoffeeSkillStatus : IVisitable, IModifiableCoffeeSkillStatus, ICoffeeSkillStatus
    {
        private int m_Level;

        private Dictionary<int, int> m_SkillLevels;
        
        public int Level => m_Level;
        
        public IReadOnlyDictionary<int, int> SkillLevels => m_SkillLevels;

        public CoffeeSkillStatus()
        {
            // Level starts at 1 and no skills are learned.
            m_Level = 1;
            m_SkillLevels = new Dictionary<int, int>();
        }

        public CoffeeSkillStatus(ICoffeeSkillStatus source)
        {
            m_Level = source.Level;
            m_SkillLevels = source.SkillLevels.ToDictionary();
        }

        /// <summary>
        /// Example: from a new instance, learning index 3 twice gives {3: 2} and Level 3. There is
        /// no upper limit on either value.
        /// </summary>
        public void LearnSkill(int index)
        {
            if (m_SkillLevels.ContainsKey(index))
            {
                m_SkillLevels[index]++;
            }
            else
            {
                m_SkillLevels[index] = 1;
            }
            m_Level++;
        }

        public void Visit(ISaveDataVisitor visitor)
        {
            // The default of 1 matches the constructor's starting level.
            visitor.VisitInt(ref m_Level, 1, 253370955u, 1);
            visitor.VisitIntIntDictionary(ref m_SkillLevels, 1, 3300933233u, 2538668735u);
        }
    }
}
