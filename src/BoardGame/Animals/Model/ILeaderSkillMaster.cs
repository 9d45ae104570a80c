/*
 * Leader skill master data: display name, description, and the prefab shown for it.
 */
using UnityEngine;

namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>リーダースキル</summary>
    public interface ILeaderSkillMaster
    {
        string Name { get; }
        string Description { get; }
        GameObject ViewPrefab { get; }
    }
}
