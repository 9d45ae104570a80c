/*
 * Declares the board-game test scene starter. It runs early through execution order -2 and holds
 * serialized references to a debug console group, a topic toggle, the menu parent, the animals
 * situation view and an instruction view, with Cafe returned as its additive scene.
 */
using Fensalix.BoardGame.Animals.Controller;
using Fensalix.Debug;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.UI.Menu;
using UniRx;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

namespace Fensalix.BoardGame.Debug
{
    /// <summary>
    /// The starter class of the scene to test board games.
    /// </summary>
    [DefaultExecutionOrder(-2)]
    class BoardGameTest : DebugTalkableSceneStarter
    {
        [SerializeField] UnityEngine.CanvasGroup m_DebugConsoleGroup;
        [SerializeField] Toggle m_UseTrueTopicToggle;
        [SerializeField]
        private Transform m_BoardGameMenuParent;

        [SerializeField]
        private GameObject m_AnimalsSituationViewObject;

        [SerializeField]
        private GameObject m_InstructionViewObject;

        public override IEnumerable<string> AdditiveScene => new[] { "Cafe" };
    }
}
