/*
 * Builds the argument set for one coffee-skill entry in a list in a single pass in the
 * constructor. It looks up the localized name and description by skill id and level, stores an
 * image address string built from the id, and stores the rarity shifted down by one.
 */
using System.Collections.Generic;
using HeavisideCreations;
using HeavisideCreations.Message;
using HeavisideCreations.Sts;
using UnityEngine;

namespace Fensalix.Coffee.Controller
{
    internal class CoffeeSkillListViewModel : IViewModel
    {
        public IReadOnlyDictionary<string, object> ExposeArgs()
        {
            return m_Args;
        }

        Dictionary<string, object> m_Args = new Dictionary<string, object>();

        public CoffeeSkillListViewModel(string id, int level, int rarity)
        {
            var mm = ServiceLocator.Resolve<IMessageManager>();
            m_Args.Add("Name",        mm.Get(string.Format("MID_COFFEE_SKILL_NAME_{0}_{1}", id, level)));
            m_Args.Add("Description", mm.Get(string.Format("MID_COFFEE_SKILL_DESCRIPTION_{0}_{1}", id, level)));
            m_Args.Add("ImageAddress", $"Coffee/Skill_{id}");
            // The exposed rarity is one less than the given value, e.g. rarity 3 becomes 2 and
            // rarity 0 becomes -1.
            m_Args.Add("Rarity", rarity - 1);
        }
    }
}
