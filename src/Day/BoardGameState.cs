using System;
using System.Collections.Generic;
using Fensalix.BoardGame.Animals.Model;
using HeavisideCreations.StateMachine;
using HeavisideCreations.Sts;

namespace Fensalix.Day
{
    /// <summary>ボードゲームのステート。Null flags mean no flags yet.</summary>
    internal sealed class BoardGameState : StateMachineBase
    {
        public IReadOnlyDictionary<int, int> GeneralFlags => throw new NotImplementedException();
        public IReadOnlyDictionary<int, int> TopicFlags => throw new NotImplementedException();
        public bool IsWin => throw new NotImplementedException();
        public BoardGameState(DayArgs args, int recollectionId, int personIndex, int player1CharacterType,
            bool isBoardGameTutorialVisible, Func<ISituationScore, bool> getIsCleared,
            IReadOnlyDictionary<int, int> generalFlags, IReadOnlyDictionary<int, int> topicFlags,
            IReadOnlyList<ILeaderSkillMaster> selectableLeaderSkills, Func<ILeaderSkillMaster, IViewModel> getLeaderSkillViewModel)
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<IState> GetStateEnumerable()
        {
            throw new NotImplementedException();
        }
    }
}
