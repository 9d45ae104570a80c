/*
 * Runs the living-room day that starts straight from the title screen: the BGM starts, the day
 * initializes, one title conversation plays and the day finalizes, in that order. In this day the
 * smartphone cannot return to recollection select.
 */
using System.Collections.Generic;
using Fensalix.Recollection.Model;
using Fensalix.Talk.Controller;
using Fensalix.UserData.Model;
using HeavisideCreations;
using HeavisideCreations.StateMachine;
using HeavisideCreations.Sound;

namespace Fensalix.Day
{
	/// <summary>
	/// タイトルから初めて始まった際のDayです。
	/// </summary>
	internal sealed class ComesFromTitleDay : DayBase
	{
		protected override bool CanSmartPhoneReturnToRecollectionSelect => false;

		public ComesFromTitleDay(DayArgs args) : base(args, BackgroundType.LivingRoom) { }

		protected override IEnumerable<IState> GetStateEnumerable()
		{
			ServiceLocator.Resolve<ISoundPlayer>().PlayBgm("Master_Pandetica_0408_48kHz24bit");
			yield return CreateDayInitializeState(9);
			// Hides the global fader once initialization has finished, so the conversation that
			// follows is visible.
			DayArgs.GlobalFaderTweener.gameObject.SetActive(false);

			yield return TalkControllerFactory.CreateConversationController(
				DayArgs.CharacterCollection,
				Fensalix.Talk.Controller.TalkControllerFactory.CreateComesFromTitleConversationContext(),
				DayArgs.OpenSmartPhoneCallback,
				DayArgs.MessageLog);

			yield return CreateDayFinalizeState();
		}
	}
}
