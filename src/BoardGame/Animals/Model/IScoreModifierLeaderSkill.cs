/*
 * Leader skill giving a score multiplier for each card type index.
 */
namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>カードの得点を変えるリーダースキル</summary>
    public interface IScoreModifierLeaderSkill : ILeaderSkillMaster
    {
        float GetCardScoreMultiplier(int cardTypeIndex);
    }
}
