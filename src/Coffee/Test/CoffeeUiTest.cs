/*
 * Scene starter for a coffee UI test. It returns "Cafe" as its additive scene, holds inspector
 * references to a character collection object and an efficiency view object, and declares an
 * IMillingEfficiencyView field.
 */
using System.Collections.Generic;
using Fensalix.Character;
using Fensalix.Coffee.Model;
using Fensalix.Coffee.Model.Skill;
using Fensalix.Coffee.View;
using Fensalix.Scene;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Input;
using HeavisideCreations.Message;
using HeavisideCreations.Sound;
using HeavisideCreations.Sts;
using HeavisideCreations.Tween;
using HeavisideCreations.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Coffee.Test
{
    [DefaultExecutionOrder(-2)]
    internal sealed class CoffeeUiTest : SceneStarter
    {
        public override IEnumerable<string> AdditiveScene => new[] { "Cafe" };

        [SerializeField] GameObject m_CharacterCollectionObject;
        [SerializeField] GameObject m_EfficiencyViewObject;
        
        private IMillingEfficiencyView m_EfficiencyView;
    }
}
