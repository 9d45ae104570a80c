/*
 * Debug scene starter for talk testing that names Cafe as its additive scene. Its serialized
 * fields hold a debug console group, a topic id input field, a camera object and a character
 * collection object.
 */
using System.Collections.Generic;
using Fensalix.Character;
using Fensalix.Debug;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Talk.Controller.Test
{
    /// <summary>
    /// An execution order of -2 runs this ahead of scripts at the default order.
    /// </summary>
    [DefaultExecutionOrder(-2)]
    class TalkTestSceneStarter : DebugSceneStarter
    {
        [SerializeField]
        private CanvasGroup m_DebugConsoleGroup;
        [SerializeField]
        InputField m_TopicIdField;
        [SerializeField]
        GameObject m_CameraObject;
        [SerializeField]
        GameObject m_CharacterCollectionObject;
        IControllableCharacterCollection m_CharacterCollection;

        public override IEnumerable<string> AdditiveScene
        {
            get
            {
                return new string[]{
                   "Cafe"
                };
            }
        }
    }
}
