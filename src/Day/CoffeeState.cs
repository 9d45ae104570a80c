using System;
using System.Collections.Generic;
using Fensalix.Coffee.Controller;
using Fensalix.Coffee.Model;
using Fensalix.Recollection.Model;
using Fensalix.UserData.Model;
using HeavisideCreations.StateMachine;

namespace Fensalix.Day
{
    /// <summary>コーヒーを淹れるステート。Null flags mean no flags yet.</summary>
    internal sealed class CoffeeState : StateMachineBase
    {
        public ICoffeeController CoffeeController => throw new NotImplementedException();
        public IReadOnlyDictionary<int, int> GeneralFlags => throw new NotImplementedException();
        public IReadOnlyDictionary<int, int> TopicFlags => throw new NotImplementedException();
        /// <summary>習得するスキルマスタの Index (負なら習得なし)</summary>
        public int SelectedSkillMasterDataRecordIndex => throw new NotImplementedException();
        /// <summary>Null when nothing was brewed.</summary>
        public ICoffeeLog CoffeeLog => throw new NotImplementedException();
        public bool IsWin => throw new NotImplementedException();
        public CoffeeState(DayArgs args, IRecollectionMaster recollectionMaster, int personIndex, int count,
            Func<ICoffeeTaste, bool> getIsCleared, IReadOnlyDictionary<int, int> generalFlags, IReadOnlyDictionary<int, int> topicFlags)
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<IState> GetStateEnumerable()
        {
            throw new NotImplementedException();
        }
    }
}
