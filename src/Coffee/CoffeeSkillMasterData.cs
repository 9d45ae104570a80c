/*
 * Defines the skill master table loaded from c_DataPath. Each record has an id, a skill type and a
 * per-level array holding two integer arguments and a rarity. A level lookup takes a 1-based
 * level, reads that entry, and hands the record's type and arguments to a switch that picks the
 * matching factory method. Range-style bonus skills get both arguments as a Vector2Int, bean
 * level-up gets them as two separate values, and the remaining types use only the first argument.
 */
using System;
using Fensalix.Coffee.Model.Skill;
using HeavisideCreations.MasterData;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fensalix.Coffee
{
	public class CoffeeSkillMasterData : MasterDataOrderedDictionary<CoffeeSkillMasterData.Record, ICoffeeSkillMasterDataRecord>
	{
		public const string c_DataPath = "Data/CoffeeSkill";

		/// <summary>
		/// Each member is matched by one case in CreateMaster; a member without a case produces a
		/// null master.
		/// </summary>
		public enum SkillType
		{
			MillingSpeedRangeBonus,
			MillingQualityBonus,
			MillingFruitinessIncrese,
			MillingAcidityIncrese,
			MillingBitternessIncrese,
			MillingBodyIncrese,
			BrewWaterRangeBonus,
			BrewQualityBonus,
			BrewFruitinessIncrese,
			BrewAcidityIncrese,
			BrewBitternessIncrese,
			BrewBodyIncrese,
			QualityBonusByFruitiness,
			QualityBonusByAcidity,
			QualityBonusByBitterness,
			QualityBonusByBody,
			BeanLevelUp,
			MillingFruitinessBonus,
			MillingAcidityBonus,
			MillingBitternessBonus,
			MillingBodyBonus,
			BrewFruitinessBonus,
			BrewAcidityBonus,
			BrewBitternessBonus,
			BrewBodyBonus
		}

		/// <summary>
		/// One level's parameters; what Arg1 and Arg2 mean depends on the skill type, as the switch
		/// in CreateMaster shows.
		/// </summary>
		[Serializable]
		public class Level
		{
			[SerializeField] int m_Arg1 = default;
			[SerializeField] int m_Arg2 = default;
			[SerializeField] int m_Rarity = default;

			public int Arg1 => m_Arg1;
			public int Arg2 => m_Arg2;
			public int Rarity => m_Rarity;
		}
		
		[Serializable]
		public class Record : ICoffeeSkillMasterDataRecord
		{
			[SerializeField] int m_Index = default;
			[SerializeField] string m_Id = default;
			[SerializeField] SkillType m_Type = default;
			[SerializeField] Level[] m_Levels = default;
			
			/// <summary>
			/// Sets only index and id, leaving the type at its first member and the levels array
			/// unset, so MaxLevel and level lookups rely on deserialized data.
			/// </summary>
			public Record( int index, string id )
			{
				m_Index = index;
				m_Id = id;
			}

			public int Index => m_Index;
			public string Id => m_Id;
			public SkillType Type => m_Type;
			/// <summary>
			/// Valid levels run from 1 to MaxLevel.
			/// </summary>
			public int MaxLevel => m_Levels.Length;

			/// <summary>
			/// level is 1-based: level 1 reads m_Levels[0], and 0 or anything above MaxLevel is out
			/// of range.
			/// </summary>
			public ICoffeeSkillMaster GetMaster( int level )
			{
				return CreateMaster( m_Type, m_Levels[ level - 1 ].Arg1, m_Levels[ level - 1 ].Arg2 );
			}
			
			/// <summary>
			/// Uses the same 1-based indexing as GetMaster.
			/// </summary>
			public int GetRarity( int level )
			{
				return m_Levels[ level - 1 ].Rarity;
			}
		}

		/// <summary>
		/// Loads the table from c_DataPath through the base class's shared initializer.
		/// </summary>
		public static void Initialize()
		{
			MasterDataOrderedDictionary<Record, ICoffeeSkillMasterDataRecord>.InitializeImpl( c_DataPath );
		}

		/// <summary>
		/// Maps a skill type and its two raw arguments to a master object; arg2 is ignored by
		/// single-argument skills.
		/// </summary>
		public static ICoffeeSkillMaster CreateMaster( SkillType skillType, int arg1, int arg2 )
		{
			ICoffeeSkillMaster master = null;

			switch (skillType)
			{
				case SkillType.MillingSpeedRangeBonus:
					master = CoffeeSkillMasterFactory.CreateMillingSpeedRangeBonusSkill( arg1 );
					break;
				case SkillType.MillingQualityBonus:
					// Range bonuses pass both arguments as one vector: arg1 2 and arg2 5 become
					// (2, 5).
					master = CoffeeSkillMasterFactory.CreateMillingQualityBonusSkill( new Vector2Int( arg1, arg2 ) );
					break;
				case SkillType.MillingFruitinessIncrese:
					master = CoffeeSkillMasterFactory.CreateMillingFruitinessIncreseSkill( arg1 );
					break;
				case SkillType.MillingAcidityIncrese:
					master = CoffeeSkillMasterFactory.CreateMillingAcidityIncreseSkill( arg1 );
					break;
				case SkillType.MillingBitternessIncrese:
					master = CoffeeSkillMasterFactory.CreateMillingBitternessIncreseSkill( arg1 );
					break;
				case SkillType.MillingBodyIncrese:
					master = CoffeeSkillMasterFactory.CreateMillingBodyIncreseSkill( arg1 );
					break;
				case SkillType.BrewWaterRangeBonus:
					master = CoffeeSkillMasterFactory.CreateBrewWaterRangeBonusSkill( arg1 );
					break;
				case SkillType.BrewQualityBonus:
					master = CoffeeSkillMasterFactory.CreateBrewQualityBonusSkill( new Vector2Int( arg1, arg2 ) );
					break;
				case SkillType.BrewFruitinessIncrese:
					master = CoffeeSkillMasterFactory.CreateBrewFruitinessIncreseSkill( arg1 );
					break;
				case SkillType.BrewAcidityIncrese:
					master = CoffeeSkillMasterFactory.CreateBrewAcidityIncreseSkill( arg1 );
					break;
				case SkillType.BrewBitternessIncrese:
					master = CoffeeSkillMasterFactory.CreateBrewBitternessIncreseSkill( arg1 );
					break;
				case SkillType.BrewBodyIncrese:
					master = CoffeeSkillMasterFactory.CreateBrewBodyIncreseSkill( arg1 );
					break;
				case SkillType.QualityBonusByFruitiness:
					master = CoffeeSkillMasterFactory.CreateQualityBonusByFruitinessSkill( arg1 );
					break;
				case SkillType.QualityBonusByAcidity:
					master = CoffeeSkillMasterFactory.CreateQualityBonusByAciditySkill( arg1 );
					break;
				case SkillType.QualityBonusByBitterness:
					master = CoffeeSkillMasterFactory.CreateQualityBonusByBitternessSkill( arg1 );
					break;
				case SkillType.QualityBonusByBody:
					master = CoffeeSkillMasterFactory.CreateQualityBonusByBodySkill( arg1 );
					break;
				case SkillType.BeanLevelUp:
					// The only type that passes both arguments as separate values.
					master = CoffeeSkillMasterFactory.CreateBeanLevelUpSkill( arg1, arg2 );
					break;
				case SkillType.MillingFruitinessBonus:
					master = CoffeeSkillMasterFactory.CreateMillingFruitinessBonusSkill( new Vector2Int( arg1, arg2 ) );
					break;
				case SkillType.MillingAcidityBonus:
					master = CoffeeSkillMasterFactory.CreateMillingAcidityBonusSkill( new Vector2Int( arg1, arg2 ) );
					break;
				case SkillType.MillingBitternessBonus:
					master = CoffeeSkillMasterFactory.CreateMillingBitternessBonusSkill( new Vector2Int( arg1, arg2 ) );
					break;
				case SkillType.MillingBodyBonus:
					master = CoffeeSkillMasterFactory.CreateMillingBodyBonusSkill( new Vector2Int( arg1, arg2 ) );
					break;
				case SkillType.BrewFruitinessBonus:
					master = CoffeeSkillMasterFactory.CreateBrewFruitinessBonusSkill( new Vector2Int( arg1, arg2 ) );
					break;
				case SkillType.BrewAcidityBonus:
					master = CoffeeSkillMasterFactory.CreateBrewAcidityBonusSkill( new Vector2Int( arg1, arg2 ) );
					break;
				case SkillType.BrewBitternessBonus:
					master = CoffeeSkillMasterFactory.CreateBrewBitternessBonusSkill( new Vector2Int( arg1, arg2 ) );
					break;
				case SkillType.BrewBodyBonus:
					master = CoffeeSkillMasterFactory.CreateBrewBodyBonusSkill( new Vector2Int( arg1, arg2 ) );
					break;
				// An undefined enum value leaves master null.
				default:
					break;
			}

			return master;
		}
	}
}
