/*
 * Plays the present-day sequence. The BGM starts and the day initializes, then either a dated
 * telop or a short fade plays, then the optional reception and present conversations chosen by the
 * constructor flags. The constructor caches the previous recollection and the unlock percentage
 * that the present conversation needs, and seeds GeneralFlags and TopicFlags from user data. The
 * present conversation returns updated flags that replace them.
 */
using System.Collections.Generic;
using Fensalix.Recollection.Model;
using Fensalix.Talk.Controller;
using Fensalix.UserData.Model;
using HeavisideCreations;
using HeavisideCreations.MasterData;
using HeavisideCreations.Sound;
using HeavisideCreations.StateMachine;


namespace Fensalix.Day
{
	/// <summary>
	/// [現在](Present)に再生されるDayです。
	/// </summary>
	internal sealed class PresentDay : DayBase
	{
		private readonly bool m_PlaysReception = false;
		private readonly bool m_PlaysPresentConversation = false;

		private readonly IRecollectionMaster m_PreviousRecollectionMaster = null;
		private readonly int m_RecollectionUnlockedPercentage = 0;

		protected override bool CanSmartPhoneReturnToRecollectionSelect => false;

		public PresentDay(DayArgs args, bool playsReception, bool playsPresentConversation, BackgroundType backgroundType) : base(args, backgroundType)
		{
			m_PlaysReception = playsReception;
			m_PlaysPresentConversation = playsPresentConversation;

			// 一つ前の回想を取得しておく
			IMasterDataOrderedDictionary<IRecollectionMasterDataRecord> recollectionMasterTable = ServiceLocator.ResolveOrderedDictionary<IRecollectionMasterDataRecord>();
			// The previous id is converted with ToString to match the table's string key.
			m_PreviousRecollectionMaster = recollectionMasterTable.TryGetFromId(args.UserData.PresentDayPlayData.PreviousRecollectionId.ToString()).GetMaster();

			// 回想の解放度を取得しておく
			m_RecollectionUnlockedPercentage = this.DayArgs.UserData.RecollectionProgressCollection.GetUnlockedCount() * 100 / recollectionMasterTable.Count;
			GeneralFlags = args.UserData.GeneralFlags;
			TopicFlags = args.UserData.TopicFlags;
		}

		protected override IEnumerable<IState> GetStateEnumerable()
		{
			ServiceLocator.Resolve<ISoundPlayer>().PlayBgm("Master_Pandetica_0408_48kHz24bit");
			yield return CreateDayInitializeState(9);

			//文言演出
			if (m_PlaysReception == false && m_PlaysPresentConversation == true)
			{
				yield return new AsyncState(token => RecollectionDayTelopUtil.PlayPresentDayTelopAsync(DayArgs, token));
			}
			else
			{
				yield return new AsyncState(async token =>
				{
					// Fades the fader toward alpha 0 over 8/60 of a second, then deactivates it
					// unless cancelled.
					await DayArgs.GlobalFaderTweener.StartTransition(0f, 8f / 60f, 0f, false, token);
					if (token.IsCancellationRequested == true) return;

					DayArgs.GlobalFaderTweener.gameObject.SetActive(false);
				});
			}

			//受付会話
			if (m_PlaysReception == true)
			{
				yield return TalkControllerFactory.CreateConversationController(
					DayArgs.CharacterCollection,
					Fensalix.Talk.Controller.TalkControllerFactory.CreateComesFromTitleConversationContext(),
					DayArgs.OpenSmartPhoneCallback,
					DayArgs.MessageLog);
			}

			//会話
			if (m_PlaysPresentConversation == true)
			{
				var talkController = TalkControllerFactory.CreateConversationController(
					DayArgs.CharacterCollection,
					Fensalix.Talk.Controller.TalkControllerFactory.CreatePresentConversationContext(
						m_PreviousRecollectionMaster.Id, m_PreviousRecollectionMaster.PersonIndex,
						DayArgs.UserData.PresentDayPlayData.IsPreviousRecollectionCleared,
						DayArgs.UserData.PresentDayPlayData.IsPreviousRecollectionRepeated,
						m_RecollectionUnlockedPercentage),
					DayArgs.OpenSmartPhoneCallback,
					DayArgs.MessageLog,
					GeneralFlags,
					TopicFlags);
				yield return talkController;

				// The flags are read back after the conversation state has finished, so changes
				// made during the talk carry over to the day.
				GeneralFlags = talkController.TalkController.GeneralFlags;
				TopicFlags = talkController.TalkController.TopicFlags;
			}
		}
	}
}
