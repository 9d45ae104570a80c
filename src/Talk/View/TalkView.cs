/*
 * Implements the talk view on Unity UI objects. A message or an image address is written into a
 * Text component, and its object is then activated. Choices go to DialogManager.ChooseAsync with
 * the hidden row template, so this view keeps no choice state of its own. Hide deactivates the
 * window first and then the image.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using Fensalix.UI.Dialog;
using HeavisideCreations;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Talk.View
{
    /// <summary>
    /// 会話ウィンドウ。A choice shows one copy of the row template per candidate. Missing art: an image shows as its address.
    /// </summary>
    public sealed class TalkView : MonoBehaviourEx, ITalkView
    {
        [SerializeField] private GameObject m_WindowObject;
        [SerializeField] private Text m_MessageText;
        [SerializeField] private GameObject m_ImageObject;
        [SerializeField] private Text m_ImageText;
        /// <summary>選択肢1行の雛形 (非表示、MenuItemとText)</summary>
        [SerializeField] private GameObject m_ChoiceObject;

        public void ShowMessage(string name, string text)
        {
            m_MessageText.text = string.IsNullOrEmpty(name) ? text : $"{name}: {text}";
            m_WindowObject.SetActive(true);
        }

        public UniTask<int> ChooseAsync(IReadOnlyList<string> candidates, CancellationToken cancellationToken)
        {
            // Passing false makes the cancel key do nothing, so the wait ends only on a decision
            // or on the token; a cancelled token yields -1.
            return DialogManager.ChooseAsync(m_ChoiceObject, candidates, false, cancellationToken);
        }

        public void ShowImage(string imageAddress)
        {
            m_ImageText.text = imageAddress;
            m_ImageObject.SetActive(true);
        }

        public void HideImage() => m_ImageObject.SetActive(false);

        public void Hide()
        {
            m_WindowObject.SetActive(false);
            HideImage();
        }
    }
}
