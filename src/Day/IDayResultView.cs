using Cysharp.Threading.Tasks;
using System.Threading;

namespace Fensalix.Day
{
    /// <summary>
    /// 一日結果として表示するView部のインターフェース。
    /// </summary>
    internal interface IDayResultView
    {
        /// <summary>
        /// 一日結果のシーケンスを再生する。
        /// </summary>
        UniTask PlaySequence(IDayResultViewModel resultViewModel, CancellationToken cancellationToken);
    }
}
