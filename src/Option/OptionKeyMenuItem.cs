using System;
using HeavisideCreations;

namespace Fensalix.Option
{
    /// <summary>入力設定メニューの1行</summary>
    internal sealed class OptionKeyMenuItem : MonoBehaviourEx
    {
        public void DisplayKey()
        {
            throw new NotImplementedException();
        }

        public void DisplayChanging()
        {
            throw new NotImplementedException();
        }
    }
}
