using HeavisideCreations.MasterData;

namespace Fensalix.Coffee.Model.Skill
{
    /// <summary>
    /// One skill master row with a separate master entry and rarity for each level up to MaxLevel.
    /// </summary>
    public interface ICoffeeSkillMasterDataRecord : IIdentifiable, IIndexable
    {
        /// <summary>
        /// 上限レベルを取得する。
        /// </summary>
        int MaxLevel { get; }

        /// <summary>
        /// マスタデータを取得する。
        /// </summary>
        ICoffeeSkillMaster GetMaster(int level);

        /// <summary>
        /// レア度を取得する。
        /// </summary>
        int GetRarity(int level);
    }
}
