using Fensalix.BoardGame.Animals.View;
using Fensalix.Character;
using Fensalix.Prop;
using Fensalix.Scene;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Graphics.Locator;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Fensalix.BoardGame.Animals.Test
{
    /// <summary>
    /// The starter class of the scene for the test of the animals board game UI.
    /// </summary>
    [DefaultExecutionOrder(-2)]
    sealed class AnimalsUiTest : SceneStarter
    {
        /// <summary>
        /// Serialized as a GameObject because Unity cannot serialize interface fields; the
        /// interface is taken from it.
        /// </summary>
        [SerializeField]
        private GameObject m_ScoreChipsViewObject;
        private IScoreView m_ScoreChipsView;

        private IPreviewableScoreView m_ScorePreviewView;

        /// <summary>
        /// Loads the Cafe scene additively, so the board game UI appears over the cafe setting.
        /// </summary>
        public override IEnumerable<string> AdditiveScene => new[] { "Cafe" };
    }
}
