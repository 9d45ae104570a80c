/*
 * Produces the bean masters that can be selected for a given set of enabled skills. For each bean
 * in the FakeBeanData singleton, a level counter starts at 0 and every enabled skill may change it
 * through ModifyBeanLevel. The final level then picks one stat row from that bean's Levels, and
 * CoffeeBeanMasterDataStub.GetMaster copies the row into a new ICoffeeBeanMaster. The shared table
 * holds three beans with four level rows each.
 */
using System.Collections.Generic;
using Fensalix.Coffee.Model.Skill;

namespace Fensalix.Coffee.Model
{
    public static class CoffeeBeanMasterDataUtil
    {
        /// <summary>
        /// Returns one master per table entry, in table order, so the shown table gives three
        /// results. With no enabled skills, every bean uses its level-0 row.
        /// </summary>
        public static IReadOnlyList<ICoffeeBeanMaster> GetSelectableCoffeeBeans(
            IEnumerable<ICoffeeSkillMaster> enableSkills)
        {
            var selectableBeanMasters = new List<ICoffeeBeanMaster>();
            var coffeeBeanMasters     = FakeBeanData.GetInstance().Masters;
            for (var i = 0; i < coffeeBeanMasters.Length; i++)
            {
                // A fresh counter for each bean, so one bean's skill adjustments never carry over
                // into the next bean.
                var level = new ModifiableInteger { Value = 0 };
                // enableSkills is enumerated again for every bean, and the skills share one
                // counter in turn, so each skill sees the level left by the skills before it.
                foreach (var skill in enableSkills)
                {
                    // Example: if one skill raises bean 1 by 2, the counter ends at 2 and
                    // GetMaster reads Quality 2.9f.
                    skill.ModifyBeanLevel(coffeeBeanMasters[i].Index, level);
                }

                // With the shown table, level.Value must be between 0 and 3; any other value makes
                // the Levels indexer throw.
                selectableBeanMasters.Add(coffeeBeanMasters[i].GetMaster(level.Value));
            }

            return selectableBeanMasters;
        }

        /// <summary>
        /// Holds a bean index and its stat rows; a row's position in Levels is its level.
        /// </summary>
        internal class CoffeeBeanMasterDataStub
        {
            public int Index { get; set; }

            public IReadOnlyList<Level> Levels { get; set; }

            /// <summary>
            /// Each call creates a new Master from the copied float stats, so later edits to a row
            /// do not change masters already returned.
            /// </summary>
            public ICoffeeBeanMaster GetMaster(int level)
            {
                return new Master
                {
                    Index      = Index,
                    Quality    = Levels[level].Quality,
                    Fruitiness = Levels[level].Fruitiness,
                    Acidity    = Levels[level].Acidity,
                    Bitterness = Levels[level].Bitterness,
                    Body       = Levels[level].Body
                };
            }

            public class Level
            {
                public float Quality { get; set; }

                public float Fruitiness { get; set; }

                public float Acidity { get; set; }

                public float Bitterness { get; set; }

                public float Body { get; set; }
            }

            /// <summary>
            /// A private ICoffeeBeanMaster implementation that only GetMaster creates.
            /// </summary>
            class Master : ICoffeeBeanMaster
            {
                public int   Index      { get; set; }
                public float Quality    { get; set; }
                public float Fruitiness { get; set; }
                public float Acidity    { get; set; }
                public float Bitterness { get; set; }
                public float Body       { get; set; }
            }
        }

        /// <summary>
        /// Holds the bean table as one instance that is created on first use.
        /// </summary>
        internal class FakeBeanData
        {
            static FakeBeanData s_Instance;

            public static FakeBeanData GetInstance()
            {
                // Created on the first call and reused afterwards, so every caller reads the same
                // Masters array.
                if (s_Instance == null)
                {
                    s_Instance = new FakeBeanData();
                }

                return s_Instance;
            }

            /// <summary>
            /// The property is get-only, but the array and its rows can still be changed, and any
            /// change is seen by every later caller.
            /// </summary>
            public CoffeeBeanMasterDataStub[] Masters { get; }

            private FakeBeanData()
            {
                // Three beans whose Index values 0 to 2 match their array positions, each with
                // four level rows.
                Masters = new[]
                          {
                              new CoffeeBeanMasterDataStub
                              {
                                  Index = 0,
                                  Levels = new []
                                  {
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          // Bean 0: Bitterness and Body rise by 0.2 per level,
                                          // from 2.0 to 2.6, and the other stats stay fixed.
                                          Quality = 2f, Fruitiness = 1f, Acidity = 1f, Bitterness = 2.0f, Body  = 2.0f
                                      },
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          Quality = 2f, Fruitiness = 1f, Acidity = 1f, Bitterness = 2.2f, Body  = 2.2f
                                      },
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          Quality = 2f, Fruitiness = 1f, Acidity = 1f, Bitterness = 2.4f, Body  = 2.4f
                                      },
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          Quality = 2f, Fruitiness = 1f, Acidity = 1f, Bitterness = 2.6f, Body  = 2.6f
                                      }
                                  }
                              },
                              new CoffeeBeanMasterDataStub
                              {
                                  Index = 1,
                                  Levels = new []
                                  {
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          // Bean 1: only Quality rises, from 2.5 to 3.1 in steps
                                          // of 0.2.
                                          Quality = 2.5f, Fruitiness = 1.5f, Acidity = 1.5f, Bitterness = 1.5f, Body  = 1.5f
                                      },
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          Quality = 2.7f, Fruitiness = 1.5f, Acidity = 1.5f, Bitterness = 1.5f, Body  = 1.5f
                                      },
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          Quality = 2.9f, Fruitiness = 1.5f, Acidity = 1.5f, Bitterness = 1.5f, Body  = 1.5f
                                      },
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          Quality = 3.1f, Fruitiness = 1.5f, Acidity = 1.5f, Bitterness = 1.5f, Body  = 1.5f
                                      }
                                  }
                              },
                              new CoffeeBeanMasterDataStub
                              {
                                  Index = 2,
                                  Levels = new []
                                  {
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          // Bean 2: Fruitiness and Acidity rise from 2.0 to 2.6,
                                          // and Bitterness and Body stay at 1.0.
                                          Quality = 2f, Fruitiness = 2f, Acidity = 2f, Bitterness = 1.0f, Body  = 1.0f
                                      },
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          Quality = 2f, Fruitiness = 2.2f, Acidity = 2.2f, Bitterness = 1.0f, Body  = 1.0f
                                      },
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          Quality = 2f, Fruitiness = 2.4f, Acidity = 2.4f, Bitterness = 1.0f, Body  = 1.0f
                                      },
                                      new CoffeeBeanMasterDataStub.Level
                                      {
                                          Quality = 2f, Fruitiness = 2.6f, Acidity = 2.6f, Bitterness = 1.0f, Body  = 1.0f
                                      }
                                  }
                              }
                          };
            }
        }

        /// <summary>
        /// A mutable int wrapper handed to each skill so ModifyBeanLevel can change the level in
        /// place.
        /// </summary>
        internal sealed class ModifiableInteger : IModifiableInteger
        {
            public int Value { get; set; }
        }
    }
}
