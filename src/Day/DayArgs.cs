/*
 * Collects the views, collections, callbacks and parent transforms that a day of play needs into
 * one mutable argument object. Every property has a public setter, so whoever builds the object
 * fills it in before handing it on, and nothing here checks that a property was set.
 */
using System;
using Fensalix.BoardGame.Animals.View;
using Fensalix.Character;
using Fensalix.Prop;
using Fensalix.Talk.Model;
using Fensalix.UI.Instruction;
using Fensalix.UserData.Model;
using HeavisideCreations.Tween;
using HeavisideCreations.UI;
using UnityEngine;

namespace Fensalix.Day
{
    /// <summary>
    /// 各Dayにおいて必要な情報・インスタンスが入った共通の引数。One instance is shared by every
    /// day of a cycle.
    /// </summary>
    internal sealed class DayArgs
    {
        public AlphaTweener GlobalFaderTweener { get; set; }
        public IModifiableUserData UserData { get; set; }
        public IControllableCharacterCollection CharacterCollection { get; set; }
        public IControllablePropCollection PropCollection { get; set; }
        public IMessageLog MessageLog { get; set; }
        public IInstructionView InstructionView { get; set; }
        /// <summary>
        /// Held as a bare GameObject rather than a component, so users toggle it or fetch its
        /// components themselves.
        /// </summary>
        public GameObject SmartPhoneKeyHelpView { get; set; }
        public Action OpenSmartPhoneCallback { get; set; }
        public IEnablable FastForwardEnablable { get; set; }
        public Transform MenuParent { get; set; }
        public Transform BoardGameMenuParent { get; set; }
        public ISituationView AnimalsSituationView { get; set; }
        public ICardAnimatorCollection CardAnimatorCollection { get; set; }
    }
}
