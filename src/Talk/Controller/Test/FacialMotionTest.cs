/*
 * Holds a debug scene starter that returns Cafe as its AdditiveScene list, plus a helper that adds
 * a fake choice to choice master data. FakeChoiceFactory copies the given dictionary and adds a
 * ChoiceTest entry with three text-only candidates, leaving the caller's dictionary unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Fensalix.Character;
using Fensalix.Debug;
using Fensalix.Talk.Model;
using UnityEngine;

namespace Fensalix.Talk.Controller.Test
{

    /// <summary>
    /// An execution order of -2 runs this before scripts at the default order.
    /// </summary>
    [DefaultExecutionOrder(-2)]
    class FacialMotionTest : DebugSceneStarter
    {
        [SerializeField]
        private CanvasGroup m_DebugConsoleGroup;
        [SerializeField]
        GameObject m_CharacterCollectionObject;
        IControllableCharacterCollection m_CharacterCollection;
        ICharacter m_Athlete;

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
    internal static class FakeChoiceFactory
    {
        public static IReadOnlyDictionary<string, IChoiceMaster> WrapWithFakeChoice(IReadOnlyDictionary<string, IChoiceMaster> choiceMasterDictionary)
        {
            // Copying first leaves the caller's dictionary untouched. Dictionary.Add then throws
            // if the source already has a ChoiceTest key.
            var masterDictionary = choiceMasterDictionary.ToDictionary(data => data.Key, data => data.Value);

            masterDictionary.Add("ChoiceTest", new ChoiceMasterStub
            {
                CandidateList = new[]
                {
                    new ChoiceCandidateStub{ Text = "選択肢1" },
                    new ChoiceCandidateStub{ Text = "選択肢2" },
                    new ChoiceCandidateStub{ Text = "選択肢3" }
                }
            });
            return masterDictionary;
        }
    }
}
