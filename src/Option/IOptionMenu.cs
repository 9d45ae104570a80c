/*
 * An open option menu that callers enter asynchronously, then watch for exit and save requests,
 * and dispose when finished.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UniRx;

namespace Fensalix.Option
{
    /// <summary>開いているオプションメニュー</summary>
    internal interface IOptionMenu : IDisposable
    {
        IObservable<Unit> ExitFinished { get; }
        /// <summary>設定メニューのSaveGameTriggeredをまとめたもの</summary>
        IObservable<Unit> SaveGameTriggered { get; }
        UniTask Enter(CancellationToken cancellationToken);
    }
}
