/*
 * Scene starter for testing the coffee mini-game: it returns "Cafe" as its additive scene and
 * holds inspector-set references and tuning values. The references are debug UI objects such as a
 * console group, a topic toggle, a taste debug view, an instruction view, a key help view, a
 * fast-forward controller and a menu parent. The tuning values are integer percentages and
 * Vector2Int ranges for milling, water amount, brewing, quality and the bonuses used for display.
 */
using System.Collections.Generic;
using Fensalix.Coffee.Controller;
using Fensalix.Coffee.Model;
using Fensalix.Coffee.Model.Skill;
using Fensalix.Coffee.View;
using Fensalix.Debug;
using Fensalix.Scene;
using Cysharp.Threading.Tasks.Linq;
using HeavisideCreations;
using HeavisideCreations.Message;
using HeavisideCreations.Sound;
using HeavisideCreations.Sts;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Coffee.Test
{
    /// <summary>
    /// A negative execution order runs this component's callbacks before components at the default
    /// order.
    /// </summary>
    [DefaultExecutionOrder(-2)]
    internal sealed class CoffeeTest : DebugTalkableSceneStarter
    {
        public override IEnumerable<string> AdditiveScene => new[] { "Cafe" };

        /// <summary>
        /// default! leaves these fields null while suppressing nullable warnings, so each one must
        /// be assigned in the inspector before use.
        /// </summary>
        [SerializeField] CanvasGroup     m_DebugConsoleGroup       = default!;
        [SerializeField] Toggle          m_UseTrueTopicToggle      = default!;
        [SerializeField] GameObject      m_CoffeeTasteDebugViewObject = default!;
        [SerializeField] GameObject      m_InstructionViewObject      = default!;
        [SerializeField] GameObject      m_SmartPhoneKeyHelpViewObject    = default!;
        [SerializeField] GameObject      m_FastForwardControllerObject    = default!;

        // ミリング成功率ボーナス
        [SerializeField] int        m_OptimalSpeedBonusPercentage;
        /// <summary>
        /// Each Vector2Int range holds two integer bounds, x and y.
        /// </summary>
        [SerializeField] Vector2Int m_MillingQualityBonusProgressRange;
        [SerializeField] int        m_MillingFruitinessIncresePercentage;
        [SerializeField] int        m_MillingAcidityIncresePercentage;
        [SerializeField] int        m_MillingBitternessIncresePercentage;
        [SerializeField] int        m_MillingBodyIncresePercentage;

        // 投入量ボーナス
        [SerializeField] int m_TorelantWaterAmountBonusPercentage;

        // 抽出成功率
        [SerializeField] Vector2Int m_BrewQualityBonusProgressRange;
        [SerializeField] int        m_BrewFruitinessIncresePercentage;
        [SerializeField] int        m_BrewAcidityIncresePercentage;
        [SerializeField] int        m_BrewBitternessIncresePercentage;
        [SerializeField] int        m_BrewBodyIncresePercentage;

        // 品質
        [SerializeField] int m_QualityBonusPercentageByFruitiness;
        [SerializeField] int m_QualityBonusPercentageByAcidity;
        [SerializeField] int m_QualityBonusPercentageByBitterness;
        [SerializeField] int m_QualityBonusPercentageByBody;

        // 表示用ボーナス
        [SerializeField] Vector2Int m_MillingFruitinessBonusProgressRange;
        [SerializeField] Vector2Int m_MillingAcidityBonusProgressRange;
        [SerializeField] Vector2Int m_MillingBitternessBonusProgressRange;
        [SerializeField] Vector2Int m_MillingBodyBonusProgressRange;

        [SerializeField] Vector2Int m_BrewFruitinessBonusProgressRange;
        [SerializeField] Vector2Int m_BrewAcidityBonusProgressRange;
        [SerializeField] Vector2Int m_BrewBitternessBonusProgressRange;
        [SerializeField] Vector2Int m_BrewBodyBonusProgressRange;

        [SerializeField] Transform m_MenuParent;
    }
}
