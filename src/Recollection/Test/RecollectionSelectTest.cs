/*
 * Debug scene starter that opens the recollection select menu with real master data, a throwaway
 * in-memory progress store and a view taken from a scene object.
 */
using System.Collections.Generic;
using UnityEngine;
using HeavisideCreations.UI.Menu;
// ゲーム内の実装要素を読むために必要
using Fensalix.Recollection.Model;
using Fensalix.Recollection.View;
using Fensalix.Recollection.Controller;

namespace Fensalix.Recollection.Test
{
    /// <summary>
    /// Order -2 makes this component's Unity callbacks run before those of components at the
    /// default order 0.
    /// </summary>
    [DefaultExecutionOrder(-2)]
    internal sealed class RecollectionSelectTest : Fensalix.Debug.DebugTalkableSceneStarter
    {
        [SerializeField] private GameObject m_ViewObject;

        protected override void OnInitializing()
        {
            // If m_ViewObject has no IRecollectionSelectView component, GetComponent returns null
            // and that null goes to the factory.
            IMenuPresenter presenter =
                RecollectionSelectMenuFactory.CreateRecollectionSelectMenuPresenter(
                    RecollectionMasterDataUtil.GetMasterDictionary(),
                    new ProgressCollection(),
                    m_ViewObject.GetComponent<IRecollectionSelectView>());

            presenter.Enter(0, true);
        }

        /// <summary>
        /// Starts empty and lives only for this scene; each setter overwrites the earlier entry,
        /// storing the progress enum as its integer and the flag as 1 or 0.
        /// </summary>
        private class ProgressCollection : IModifiableRecollectionProgressCollection
        {
            private Dictionary<int, int> m_Progress = new();
            private Dictionary<int, int> m_PriorSkillGetFlags = new();

            public IReadOnlyDictionary<int, int> ProgressDictionary => m_Progress;
            public void SetProgress(int recollectionIdInt, RecollectionProgressType progressType)
            {
                m_Progress[recollectionIdInt] = (int)progressType;
            }

            public IReadOnlyDictionary<int, int> PriorSkillGetFlags => m_PriorSkillGetFlags; 
            public void SetPriorSkillGetFlag(int recollectionIdInt, bool flag)
            {
                m_PriorSkillGetFlags[recollectionIdInt] = flag ? 1 : 0;
            }
        }
    }
}
