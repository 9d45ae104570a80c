using System;
using Fensalix.Recollection.Model;
using HeavisideCreations;
using UniRx;

namespace Fensalix.Bg
{
    /// <summary>背景マネージャ (Cafe シーン)</summary>
    internal sealed class BgManager : MonoBehaviourEx, IBgManager
    {
        public IReadOnlyReactiveProperty<bool> IsPausing => throw new NotImplementedException();
        public void SetType(BackgroundType backgroundType)
        {
            throw new NotImplementedException();
        }

        public void Pause()
        {
            throw new NotImplementedException();
        }

        public void Resume()
        {
            throw new NotImplementedException();
        }
    }
}
