/*
 * Contract for presenting a talk: a message line, a choice that is awaited and yields a candidate
 * index, and an image that is shown and hidden apart from the message.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace Fensalix.Talk.View
{
    /// <summary>会話の表示 (メッセージ・選択肢・画像)</summary>
    public interface ITalkView
    {
        /// <summary>"話者名: 本文"、話者名が空なら本文だけ</summary>
        void ShowMessage(string name, string text);
        /// <summary>選択肢を出し、決定された候補の番号を返す (cancelled: -1)</summary>
        UniTask<int> ChooseAsync(IReadOnlyList<string> candidates, CancellationToken cancellationToken);
        void ShowImage(string imageAddress);
        void HideImage();
        /// <summary>メッセージと画像を隠す</summary>
        void Hide();
    }
}
