/*
 * Runs the main game cycle as a lazily enumerated sequence of states. A fresh save first gets the
 * opening recollection. After that, each round unlocks recollections, may run a present day, runs
 * a selection state and then plays the chosen recollection. The cycle finishes after the ending
 * recollection. Progress, flags and the previous recollection are written to the shared user data
 * in m_Args and saved to slot 0, so a resumed game picks the loop up from what was saved. Results
 * are read from each yielded state after the yield, so the code relies on that state having run by
 * then.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CriWare;

namespace Fensalix
{
    /// <summary>
    /// ゲームサイクル ステートマシン
    /// </summary>
    internal sealed class GameCycleState : HeavisideCreations.StateMachine.StateMachineBase, Fensalix.Day.IDayState
    {
        private const int c_OpeningRecollectionId = 48000;
        private const int c_FinalRecollectionId = 40109;
        private const int c_EndingRecollectionId = 48001;
        private Day.IDayState m_CurrentDay;
        /// <summary>
        /// Set only while a PresentDay or RecollectionDay is the yielded state, and reset to null
        /// once enumeration resumes after it.
        /// </summary>
        private bool m_PlaysReception;
        private readonly Day.DayArgs m_Args;


        public GameCycleState(Day.DayArgs args, bool comesFromTitle)
        {
            m_Args = args;
            // Reception plays at most once per instance: the flag is set only here and is cleared
            // after the first present day or the opening sequence.
            m_PlaysReception = comesFromTitle;
        }

        protected override IEnumerable<HeavisideCreations.StateMachine.IState> GetStateEnumerable()
        {
            // 冒頭の特殊処理 復帰時には呼ばれない
            var isOpeningSequence = m_Args.UserData.PresentDayPlayData.PreviousRecollectionId ==
                0;

            // A save with no previous recollection id (0) plays the opening recollection with type
            // Opening before the loop starts.
            if (isOpeningSequence)
            {
                var master = HeavisideCreations.ServiceLocator
                    .ResolveOrderedDictionary<Recollection.Model.IRecollectionMasterDataRecord>()
                    .TryGetFromId(c_OpeningRecollectionId.ToString());
                foreach (var playRecollection in PlayRecollection(master.GetMaster(),
                    Day.RecollectionDay.Type.Opening))
                {
                    yield return playRecollection;
                }
            }

            // Each pass is one round; the loop exits only through the two ending branches, and
            // both set IsFinished before breaking.
            while (true)
            {
                // 回想カウントを累積させる
                var unlockedRecollection = UnlockRecollection();

                // 分岐：エンディング回想
                if (m_Args.UserData.PresentDayPlayData.PreviousRecollectionId ==
                    c_FinalRecollectionId &&
                    m_Args.UserData.PresentDayPlayData.IsPreviousRecollectionCleared &&
                    m_Args.UserData.PresentDayPlayData.IsPreviousRecollectionRepeated ==
                    false)
                {
                    // Reached only when the previous recollection was the final one, was cleared
                    // and was not a repeat; the ending then plays with no present day or
                    // selection.
                    var recollection = HeavisideCreations.ServiceLocator
                        .ResolveOrderedDictionary<Recollection.Model.IRecollectionMasterDataRecord>()
                        .TryGetFromId(c_EndingRecollectionId.ToString());

                    foreach (var playRecollection in PlayRecollection(recollection.GetMaster(),
                        Day.RecollectionDay.Type.Ending))
                    {
                        yield return playRecollection;
                    }

                    IsFinished = true;
                    break; // このループを終わり、エンディングへ
                }

                // 通常の1日の流れ
                Day.PresentDay presentDay = null;
                Recollection.Model.BackgroundType presentDayBackgroundType;

                // The background is the repeat night once the ending recollection is Completed and
                // the initial night otherwise; the same value goes to the present day and to the
                // selection state.
                presentDayBackgroundType =
                    m_Args.UserData.RecollectionProgressCollection.GetProgress(c_EndingRecollectionId)
                    == Recollection.Model.RecollectionProgressType.Completed
                        ? Recollection.Model.BackgroundType.NightForRepeat
                        : Recollection.Model.BackgroundType.NightForInitial;

                {
                    // 冒頭直後
                    if (isOpeningSequence)
                    {
                        // Right after the opening, the present day runs without reception and
                        // without starting on the present day, and reception is dropped for the
                        // rest of this instance.
                        m_PlaysReception = false;
                        isOpeningSequence = false;
                        presentDay = new Day.PresentDay(m_Args, false, false, presentDayBackgroundType);
                        m_CurrentDay = presentDay;
                        yield return m_CurrentDay;
                        m_CurrentDay = null;
                    }
                    // 受付を開始すれば下記の処理
                    else if (m_PlaysReception || m_Args.UserData.PresentDayPlayData.StartsWithPresentDay)
                    {
                        // Otherwise a present day runs only when reception is pending from the
                        // title or the save says to start with the present day; with neither,
                        // presentDay stays null and the round goes straight to selection.
                        presentDay = new Day.PresentDay(m_Args, m_PlaysReception,
                            m_Args.UserData.PresentDayPlayData.StartsWithPresentDay, presentDayBackgroundType);

                        m_CurrentDay = presentDay;
                        yield return m_CurrentDay;
                        m_CurrentDay = null;

                        m_PlaysReception = false;
                    }
                }

                var masterDictionary = HeavisideCreations.ServiceLocator
                    .ResolveOrderedDictionary<Recollection.Model.IRecollectionMasterDataRecord>();
                // The candidate is chosen in priority order. After a first, cleared, non-repeat
                // opening it is record 40200. Otherwise it is the earliest-dated recollection
                // unlocked this round, so dates 3 and 1 give the one dated 1. Failing both, it is
                // the previous recollection again. A failed lookup leaves the candidate null.
                Recollection.Model.IRecollectionMaster selectedMaster = null;

                if (m_Args.UserData.PresentDayPlayData.PreviousRecollectionId ==
                    c_OpeningRecollectionId
                    && m_Args.UserData.PresentDayPlayData.IsPreviousRecollectionRepeated == false
                    && m_Args.UserData.PresentDayPlayData.IsPreviousRecollectionCleared)
                {
                    // 1度目の開始回想のクリア時は40200を開く。受付は開催されない
                    // 分岐：40200を開く。
                    var record = masterDictionary.TryGetFromId("40200");
                    if (record != null)
                    {
                        selectedMaster = record.GetMaster();
                    }
                }
                else if (unlockedRecollection.Count > 0)
                {
                    selectedMaster = unlockedRecollection.OrderBy(master => master.Date).First();
                }
                else
                {
                    var record =
                        masterDictionary.TryGetFromId(m_Args.UserData.PresentDayPlayData
                            .PreviousRecollectionId.ToString());
                    if (record != null)
                    {
                        selectedMaster = record.GetMaster();
                    }
                }

                var selectNextStateMachine = new RecollectionSelectState(m_Args, presentDayBackgroundType,
                    selectedMaster);

                yield return selectNextStateMachine;

                // The recollection to play is whatever the selection state decided, not the
                // candidate passed to it.
                var recollectionMaster = selectNextStateMachine.DecidedMaster;

                // プレイヤーが受付でフラグを操作した場合の取り扱い
                // 受付前後で変動したデータは受付のデータを優先させる。
                if (presentDay != null)
                {
                    // These overwrite the user data's flags with the present day's copies; this is
                    // skipped when no present day ran this round.
                    m_Args.UserData.SetGeneralFlags(presentDay.GeneralFlags);
                    m_Args.UserData.SetTopicFlags(presentDay.TopicFlags);
                }

                // 出発前回想をセットする。ただし、受付でリピーターになる予測だった場合したい場合はリピーターのまま
                m_Args.UserData.ModifiablePresentDayPlayData.SetPreviousRecollection(recollectionMaster.Id, false,
                    m_Args.UserData.RecollectionProgressCollection.GetProgress(recollectionMaster.Id)
                    == Recollection.Model.RecollectionProgressType.Completed);
                // Both values are written before the save below, so a game resumed from that save
                // treats this recollection as the previous, uncleared one and does not open on the
                // present day.
                m_Args.UserData.ModifiablePresentDayPlayData.SetStartsWithPresentDay(false);

                // ステートに入る段階で暗転を挟むようにしてしまったため、ここでセーブを一度行う必要がある
                HeavisideCreations.ServiceLocator.Resolve<UserData.IUserDataManager>()
                    .SaveUserData(0, m_Args.UserData);

                // Passing null lets PlayRecollection derive the play type from the id.
                foreach (var playRecollection in PlayRecollection(recollectionMaster, null))
                {
                    yield return playRecollection;
                }

                // Selecting the ending recollection also finishes the cycle once it has played.
                if (recollectionMaster.Id == c_EndingRecollectionId)
                {
                    IsFinished = true;
                    break;
                }

                presentDay = null;
            }
        }

        /// <summary>
        /// Plays one recollection as a RecollectionDay state, then records the outcome: the
        /// previous recollection with its cleared and repeat flags, whether the next round starts
        /// with the present day, progress, a Steam achievement and a save. A null playType is
        /// derived from the id: c_EndingRecollectionId gives Ending, and any id other than the
        /// opening or ending gives Normal.
        /// </summary>
        private IEnumerable<HeavisideCreations.StateMachine.IState> PlayRecollection(
            Recollection.Model.IRecollectionMaster recollectionMaster, Day.RecollectionDay.Type? playType)
        {
            if (!playType.HasValue)
            {
                if (recollectionMaster.Id == c_OpeningRecollectionId)
                {
                    playType = Day.RecollectionDay.Type.Opening;
                }
                else if (recollectionMaster.Id == c_EndingRecollectionId)
                {
                    playType = Day.RecollectionDay.Type.Ending;
                }
                else
                {
                    playType = Day.RecollectionDay.Type.Normal;
                }
            }

            // Read before MarkRecollectionPlayed runs; only a Completed recollection counts as a
            // repeat, and marking it played never lowers Completed.
            var isRepeated = m_Args.UserData.RecollectionProgressCollection.GetProgress(recollectionMaster.Id)
                             == Recollection.Model.RecollectionProgressType.Completed;
            //「プレイ済み」にする
            MarkRecollectionPlayed(recollectionMaster.Id);

            // 回想を再生する
            var day = new Day.RecollectionDay(m_Args, recollectionMaster, playType.Value);
            m_CurrentDay = day;
            yield return m_CurrentDay;
            m_CurrentDay = null;

            m_Args.UserData.ModifiablePresentDayPlayData.SetPreviousRecollection(recollectionMaster.Id, day.IsCleared,
                isRepeated);
            // Only a Normal recollection makes the next round start with the present day; Opening
            // and Ending set this to false.
            m_Args.UserData.ModifiablePresentDayPlayData.SetStartsWithPresentDay(
                playType == Day.RecollectionDay.Type.Normal);

            if (day.IsCleared)
            {
                MarkRecollectionCleared(recollectionMaster.Id);
            }

            // Steam実績管理 回想クリア
            if (recollectionMaster.IsAchievement && SteamManager.Initialized)
            {
                // The achievement is set only when the master is flagged, Steam is initialized and
                // the stats request returns true; its name appends the id, so id 40109 gives
                // RECOLLECTION_CLEARED_40109.
                if (Steamworks.SteamUserStats.RequestCurrentStats())
                {
                    Steamworks.SteamUserStats.SetAchievement($"RECOLLECTION_CLEARED_{recollectionMaster.Id}");
                    Steamworks.SteamUserStats.StoreStats();
                }
            }

            // ステートの最後でセーブデータは作っておく
            HeavisideCreations.ServiceLocator.Resolve<UserData.IUserDataManager>()
                .SaveUserData(0, m_Args.UserData);
        }

        /// <summary>
        /// 開放可能な回想を開放処理する
        /// 開放条件を満たしている回想数をユーザーデータにセットしていく
        /// 条件を満たす回想がない場合は空リストを返す
        /// </summary>
        /// <returns> 開放した回想マスター</returns>
        private IReadOnlyList<Recollection.Model.IRecollectionMaster> UnlockRecollection()
        {
            // Opens every locked recollection whose unlock conditions now hold, repeating full
            // passes until a pass opens nothing, so a condition met by a recollection opened later
            // in the same pass is caught on the next pass. Screen-type records go straight to
            // Completed and are not returned; all others become Opened and are returned.
            var allMasterDictionary = Recollection.Model.RecollectionMasterDataUtil.GetMasterDictionary();
            var recollectionProgress = m_Args.UserData.ModifiableRecollectionProgressCollection;
            var unlockedRecollection = new List<Recollection.Model.IRecollectionMaster>();

            //回想の総数
            var countRecollection = allMasterDictionary.Count;
            //解放済みの回想数の取得
            var countPresentRecollection = allMasterDictionary.Where(pair =>
                recollectionProgress.GetProgress(pair.Key) >= Recollection.Model.RecollectionProgressType.Opened).Count();

            // countPresentRecollection starts as the number of records at Opened or above and
            // grows with each unlock, so later checks in the same pass see the new count.
            bool doUnlock;

            // 回想解放条件にさらに解放条件がある場合のチェック、無限ループ対策
            do
            {
                // Each pass that sets doUnlock moves at least one record out of Locked, so with n
                // records the loop runs at most n + 1 passes.
                doUnlock = false;
                foreach (var pair in allMasterDictionary)
                {
                    // 未解放であった場合のみ実行
                    if (recollectionProgress.GetProgress(pair.Key) ==
                        Recollection.Model.RecollectionProgressType.Locked)
                    {
                        // 解放条件を満たしてるかチェックする
                        if (Recollection.Controller.RecollectionUnlockUtil.IsUnlocked(pair.Value.UnlockConditions,
                                recollectionProgress, countPresentRecollection, countRecollection))
                        {
                            if (pair.Value.ContentType == Recollection.Model.ContentType.Screen)
                            {
                                recollectionProgress.SetProgress(pair.Key, Recollection.Model.RecollectionProgressType.Completed);
                            }
                            else
                            {
                                recollectionProgress.SetProgress(pair.Key,
                                    Recollection.Model.RecollectionProgressType.Opened);
                                unlockedRecollection.Add(pair.Value);
                            }


                            ++countPresentRecollection;
                            doUnlock = true;
                        }
                    }
                }
            } while (doUnlock);

            return unlockedRecollection;
        }

        /// <summary>
        /// Raises progress to Played only from a lower state, so Opened becomes Played while Played
        /// and Completed stay as they are.
        /// </summary>
        private void MarkRecollectionPlayed(int recollectionId)
        {
            // 現在の回想ステートを未プレイ状態を解除してあげる
            if (m_Args.UserData.RecollectionProgressCollection.GetProgress(recollectionId)
                < Recollection.Model.RecollectionProgressType.Played)
            {
                m_Args.UserData.ModifiableRecollectionProgressCollection.SetProgress(recollectionId,
                    Recollection.Model.RecollectionProgressType.Played);
            }
        }

        /// <summary>
        /// Sets Completed unconditionally; it is called only after a cleared play.
        /// </summary>
        private void MarkRecollectionCleared(int recollectionId)
        {
            m_Args.UserData.ModifiableRecollectionProgressCollection.SetProgress(recollectionId,
                Recollection.Model.RecollectionProgressType.Completed);
        }

        /// <summary>
        /// Forwards to whichever day state is currently running.
        /// </summary>
        public SmartPhone.SmartPhoneMenuArgs CreateSmartPhoneMenuArgs()
        {
            return m_CurrentDay.CreateSmartPhoneMenuArgs();
        }
    }
}
