/*
 * Builds the argument set for one coffee-skill view in two steps. The constructor only stores the
 * id, level, rarity and item index. PrepareAsync then loads the skill sprite and fills the
 * dictionary with the localized name and description, the sprite, the item index and the rarity
 * shifted down by one. Until PrepareAsync has finished without cancellation, ExposeArgs returns an
 * empty dictionary. Dispose releases the loaded sprite asset, so the caller that prepared the
 * model must also dispose it.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Message;
using HeavisideCreations.Sound;
using HeavisideCreations.Sts;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Coffee.Controller
{
    internal class CoffeeSkillViewModel : IViewModel, System.IDisposable
    {
        public IReadOnlyDictionary<string, object> ExposeArgs()
        {
            return m_Args;
        }

        readonly Dictionary<string, object> m_Args = new Dictionary<string, object>();

        readonly string m_Id;
        readonly int    m_Level;
        readonly int    m_Rarity;
        readonly int    m_ItemIndex;

        /// <summary>
        /// Assigned by PrepareAsync; Dispose releases it, and it stays null if PrepareAsync never
        /// assigned it.
        /// </summary>
        IDisposableAsset<Sprite> m_ImageAsset;

        public CoffeeSkillViewModel(string id, int level, int rarity, int itemIndex)
        {
            m_Id        = id;
            m_Level     = level;
            m_Rarity    = rarity;
            m_ItemIndex = itemIndex;
        }

        public void Dispose()
        {
            m_ImageAsset?.Dispose();
        }

        /// <summary>
        /// Call this at most once, because a second call would reach Dictionary.Add with keys
        /// already present and throw.
        /// </summary>
        public async UniTask PrepareAsync(CancellationToken cancellationToken)
        {
            m_ImageAsset = await ServiceLocator.Resolve<IAssetLoader>()
                                               .LoadAssetAsync<Sprite>("Coffee/Skill_" + m_Id, cancellationToken);
            // If cancellation is seen after the load returns, the dictionary stays empty but
            // m_ImageAsset is already held, so Dispose still has to run.
            if (cancellationToken.IsCancellationRequested) { return; }

            var mm = ServiceLocator.Resolve<IMessageManager>();
            m_Args.Add("Name",        mm.Get(string.Format("MID_COFFEE_SKILL_NAME_{0}_{1}", m_Id, m_Level)));
            m_Args.Add("Description", mm.Get(string.Format("MID_COFFEE_SKILL_DESCRIPTION_{0}_{1}", m_Id, m_Level)));
            m_Args.Add("Image",       m_ImageAsset.Asset);
            m_Args.Add("ItemIndex", m_ItemIndex);
            m_Args.Add("Rarity", m_Rarity - 1);
        }
    }
}
