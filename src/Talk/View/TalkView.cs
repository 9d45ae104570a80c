using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.UI.Menu;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Fensalix.Talk.View
{
    /// <summary>
    /// 会話ウィンドウ。Each choice is a fresh copy of the inactive menu template, whose rows (MenuItem + Text)
    /// take the candidates; rows beyond them stay hidden. Missing art: an image shows as its address.
    /// </summary>
    public sealed class TalkView : MonoBehaviourEx, ITalkView
    {
        [SerializeField] private GameObject m_WindowObject;
        [SerializeField] private Text m_MessageText;
        [SerializeField] private GameObject m_ImageObject;
        [SerializeField] private Text m_ImageText;
        [SerializeField] private GameObject m_ChoiceMenuTemplate;

        public void ShowMessage(string name, string text)
        {
            m_MessageText.text = string.IsNullOrEmpty(name) ? text : $"{name}: {text}";
            m_WindowObject.SetActive(true);
        }

        public async UniTask<int> ChooseAsync(IReadOnlyList<string> candidates, CancellationToken cancellationToken)
        {
            var menuObject = Instantiate(m_ChoiceMenuTemplate, m_ChoiceMenuTemplate.transform.parent);
            var rows = menuObject.GetComponentsInChildren<Text>(true);
            for (var i = 0; i < rows.Length; i++)
            {
                rows[i].text = i < candidates.Count ? candidates[i] : "";
                rows[i].gameObject.SetActive(i < candidates.Count);
            }
            menuObject.SetActive(true);
            var menu = menuObject.GetComponent<IMenuPresenter>();
            var decidedIndex = -1;
            using (menu.Decided.Subscribe(index => decidedIndex = index))
            {
                await menu.Enter(0);
                while (decidedIndex < 0 && !cancellationToken.IsCancellationRequested) { await UniTask.DelayFrame(1); }
            }
            Destroy(menuObject);
            return decidedIndex;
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
