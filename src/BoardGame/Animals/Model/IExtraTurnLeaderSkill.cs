namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>追加の手番を得るリーダースキル</summary>
    public interface IExtraTurnLeaderSkill : ILeaderSkillMaster
    {
    }
}
