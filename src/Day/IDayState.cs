using Fensalix.SmartPhone;
using HeavisideCreations.StateMachine;
using HeavisideCreations.Time;
using System;

namespace Fensalix.Day
{
    /// <summary>
    /// 一日ステートインターフェース
    /// </summary>
    internal interface IDayState : IState, IPausable, IReadOnlyPausable, IDisposable
    {
        /// <summary>
        /// スマートフォン選択UIの設定情報を取得する。
        /// </summary>
        SmartPhoneMenuArgs CreateSmartPhoneMenuArgs();
    }
}
