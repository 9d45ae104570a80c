/*
 * Plays one recollection day as a state sequence. It initializes for the recollection's person,
 * then plays a telop and BGM chosen by play type and an opening conversation. Next comes the
 * content the recollection master names (coffee, board game, ending or talk only), and finally day
 * finalization. IsCleared records the outcome, and the two public clear checks test the master's
 * clear conditions and are handed to the coffee and board game states.
 */
using System.Collections.Generic;
using Fensalix.Coffee.Model;
using Fensalix.BoardGame.Animals.Model;
using Fensalix.Talk.Controller;
using HeavisideCreations;
using HeavisideCreations.Sound;
using HeavisideCreations.StateMachine;
using Cysharp.Threading.Tasks;
using System.Threading;
using Fensalix.Recollection.Model;

namespace Fensalix.Day
{
	/// <summary>
	/// 回想のDayの再生処理です。
	/// </summary>
	internal sealed class RecollectionDay : DayBase
	{
		/// <summary>再生のタイプ</summary>
		public enum Type
		{
			Normal,    // 通常
			Opening,   // オープニング
			Ending,    // エンディング
		}

		public bool IsCleared { get; private set; }

		private readonly IRecollectionMaster m_RecollectionMaster = null;
		private readonly Type m_PlayType;
		protected override bool CanSmartPhoneReturnToRecollectionSelect => true;

		public RecollectionDay(DayArgs args, IRecollectionMaster recollectionMaster, Type playType) : base(args, recollectionMaster.BackgroudType)
		{
			m_RecollectionMaster = recollectionMaster;
			m_PlayType = playType;
		}

		protected override IEnumerable<IState> GetStateEnumerable()
		{
			yield return CreateDayInitializeState(m_RecollectionMaster.PersonIndex);

			switch (m_PlayType)
			{
				case Type.Normal:
					// Normal starts its BGM before the telop, while Opening and Ending start
					// theirs only after the telop finishes.
					ServiceLocator.Resolve<ISoundPlayer>().PlayBgm("BensoundRomantic01");

					//文言演出
					yield return new AsyncState(token => RecollectionDayTelopUtil.PlayRecollectionDayTelopAsync(DayArgs, m_RecollectionMaster, token));
					break;
				case Type.Opening:
					// オープニング演出
					yield return new AsyncState(token => OpeningDayTelopUtil.PlayOpeningDayTelopAsync(DayArgs, token));

					ServiceLocator.Resolve<ISoundPlayer>().PlayBgm("Master_Pandetica_0408_48kHz24bit");
					break;
				case Type.Ending:
					// エンディング演出
					yield return new AsyncState(token => EndingDayTelopUtil.PlayEndingDayTelopAsync(DayArgs, token));

					ServiceLocator.Resolve<ISoundPlayer>().PlayBgm("evening");
					break;
			}



			//回想オープニング会話
			{
				var talkController = TalkControllerFactory.CreateConversationController(
					DayArgs.CharacterCollection,
					Fensalix.Talk.Controller.TalkControllerFactory.CreateRecollectionOpeningConversationContext(m_RecollectionMaster.Id),
					DayArgs.OpenSmartPhoneCallback,
					DayArgs.MessageLog,
					GeneralFlags,
					TopicFlags);
				yield return talkController;

				GeneralFlags = talkController.TalkController.GeneralFlags;
				TopicFlags = talkController.TalkController.TopicFlags;
			}

			// A content type that matches none of these branches plays nothing and leaves
			// IsCleared false.
			if (m_RecollectionMaster.ContentType == ContentType.Coffee)
			{
				//飲もうよコーヒー
				var state = CreateCoffeeState(m_RecollectionMaster, m_RecollectionMaster.PersonIndex, 1, IsCoffeeCleared);
				yield return state;

				IsCleared = state.IsWin;

				FinalizeCoffeeState(state);
			}
			else if (m_RecollectionMaster.ContentType == ContentType.BoardGame)
			{
				//チュートリアルゲームをやらねば
				BoardGameState state = CreateBoardGameState(m_RecollectionMaster.Id, 1, player1CharacterType: 1, isBoardGameTutorialVisible: true, IsBoardGameCleared);
				yield return state;

				FinalizeBoardGameState(state);

				//対戦開始します
				state = CreateBoardGameState(m_RecollectionMaster.Id, m_RecollectionMaster.PersonIndex, player1CharacterType: 2, isBoardGameTutorialVisible: false, IsBoardGameCleared);
				yield return state;

				IsCleared = state.IsWin;

				FinalizeBoardGameState(state);
			}
			else if (m_RecollectionMaster.ContentType == ContentType.ROA)
			{
				// ROA content plays the ending state and then counts as cleared.
				yield return new EndingState(this.DayArgs);

				IsCleared = true;
			}
			else if (m_RecollectionMaster.ContentType == ContentType.Talk)
			{
				yield return new AsyncState(TalkOnlyFinishAsync);

				IsCleared = true;
			}

			// Opening skips this and leaves its BGM playing; the other types stop it over 2
			// seconds.
			if (m_PlayType != Type.Opening)
			{
				ServiceLocator.Resolve<ISoundPlayer>().StopBgm(2.0f);
			}

			yield return CreateDayFinalizeState();
		}

		/// <summary>
		/// Used as the talk-only content. When a fader is present, it shows the fader at alpha 0
		/// and transitions it to 1 over one second, blacking out the screen; without a fader it
		/// completes at once.
		/// </summary>
		private UniTask TalkOnlyFinishAsync(CancellationToken cancellationToken)
		{
			// 真っ黒画面を表示する
			if (DayArgs.GlobalFaderTweener != null)
			{
				DayArgs.GlobalFaderTweener.gameObject.SetActive(true);
				DayArgs.GlobalFaderTweener.SetAlpha(0.0f);
				return DayArgs.GlobalFaderTweener.StartTransition(1.0f, 60.0f / 60.0f, 0f, false, cancellationToken);
			}
			return UniTask.CompletedTask;
		}

		/// <summary>
		/// 成功条件を満たしているかを取得する
		/// </summary>
		public bool IsCoffeeCleared(ICoffeeTaste coffeeTaste)
		{
			// Every condition must hold: the first taste value below its Args[0] threshold returns
			// false, non-coffee conditions are skipped, and an empty list passes. For example, if
			// Quality 3 and Acidity 2 are required, a taste of 4 and 1 fails on acidity.
			foreach (var clearCondition in m_RecollectionMaster.ClearConditions)
			{
				switch (clearCondition.Type)
				{
					case ClearConditionType.CoffeeQuality:
						if (coffeeTaste.Quality < clearCondition.Args[0]) return false;
						break;
					case ClearConditionType.CoffeeFruitiness:
						if (coffeeTaste.Fruitiness < clearCondition.Args[0]) return false;
						break;
					case ClearConditionType.CoffeeAcidity:
						if (coffeeTaste.Acidity < clearCondition.Args[0]) return false;
						break;
					case ClearConditionType.CoffeeBitterness:
						if (coffeeTaste.Bitterness < clearCondition.Args[0]) return false;
						break;
					case ClearConditionType.CoffeeBody:
						if (coffeeTaste.Body < clearCondition.Args[0]) return false;
						break;
				}
			}

			return true;
		}

		/// <summary>
		/// 成功条件を満たしているかを取得する
		/// </summary>
		public bool IsBoardGameCleared(ISituationScore resultScore)
		{
			foreach (var clearCondition in m_RecollectionMaster.ClearConditions)
			{
				// Player 0 must beat player 1 for each BoardGameWin condition; with no such
				// condition, any result counts as cleared.
				if (clearCondition.Type == ClearConditionType.BoardGameWin)
				{
					if (resultScore.PlayerScoreList[0].IsWin(resultScore.PlayerScoreList[1]) == false)
					{
						return false;
					}
				}
			}

			return true;
		}

	}
}
